/*
 * Grows, spins and fades a text sprite, and destroys it once its alpha drops below 0.01.
 */
using UnityEngine;

public class TextFaderScript : MonoBehaviour {

  float rotation; 
  // Use this for initialization
  void Start () {
    gameObject.name = "TEXT OBJECT";
    rotation = Random.Range(-20, 20);
  }
        
  // Update is called once per frame
  void Update () {
    this.gameObject.transform.localScale += new Vector3(1*Time.deltaTime, 1*Time.deltaTime, 0);
    this.gameObject.transform.Rotate(0, 0, rotation * Time.deltaTime);
    SpriteRenderer thisSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
    // At 60 fps about 6% of the remaining alpha goes each frame, so fading from 1 takes about 77
    // frames, roughly 1.3 seconds.
    thisSpriteRenderer.material.color = new Color(thisSpriteRenderer.material.color.r, thisSpriteRenderer.material.color.g, thisSpriteRenderer.material.color.b, Mathf.Lerp(thisSpriteRenderer.material.color.a, 0, Time.deltaTime * 3.5f));
    if (thisSpriteRenderer.material.color.a < 0.01) {
      Destroy(this.gameObject);
      Destroy(this);
    }
  }
}
