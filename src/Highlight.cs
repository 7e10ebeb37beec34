using UnityEngine;

/// <summary>
/// Follows its parent at offset and self-destructs after timeBeforeDeath seconds. It requires a
/// parent transform.
/// </summary>
public class Highlight : MonoBehaviour {

  public float timeBeforeDeath = .5f;
  private float instantiateTime;
  public Vector3 offset = Vector3.zero;

  // Use this for initialization
  void Start () {
    instantiateTime = Time.time;
  }
        
  // Update is called once per frame
  void Update () {
    if (Time.time - instantiateTime > timeBeforeDeath) {
      Destroy(this.gameObject);
    }
    // Still runs on the frame Destroy is called, because destruction is deferred.
    transform.position = transform.parent.position + offset;
  }
}
