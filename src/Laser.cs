/*
 * Shows a tapered line on the main camera's shared LineRenderer from a given point to a fixed
 * point, then hides it and destroys its own GameObject after duration seconds.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
  LineRenderer lineOne;
  float startTime;
  public float duration;

  public void Fire(Vector3 position, float laserDuration) {
    lineOne = Camera.main.GetComponent<LineRenderer>();
    duration = laserDuration;
    startTime = Time.time;
    lineOne.enabled = false;
    lineOne.SetVertexCount(2);


    lineOne.SetWidth(.1f, .25f);

    lineOne.enabled = true;
    lineOne.SetPosition(0, position);
    lineOne.SetPosition(1, new Vector3(-5.5f, -4.58f, 0));
  }

  // Update is called once per frame
  void Update() {
    if (Time.time > startTime+duration) {
      lineOne.enabled = false;
      Destroy(this.gameObject);
    }
  }
}
