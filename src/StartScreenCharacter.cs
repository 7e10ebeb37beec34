/*
 * Makes a start-screen character pop up, wait and drop back, using a small string-named state
 * machine run from Update. Start lowers it by height, so its placed position becomes the top. A
 * wait timer chooses when to move, SmoothStep eases each move, and clicking it while it waits at
 * the top sends it down early.
 */
using UnityEngine;

public class StartScreenCharacter : MonoBehaviour {
  private string currentState = "waiting";
  private bool reachedTop;
  private bool startedGoingDown;
  private float startTime;
  private float duration;
  private float topTime;
  private Vector3 startPosition;
  private Vector3 topPosition;
  private float currentWaitTime;
  private float currentWaitTimerStarted;
  float height = 4;
  // Use this for initialization
  void Start() {
    startTime = Time.time;
    transform.position = transform.position-new Vector3(0,height,0);
    startPosition = transform.position;
    topPosition = startPosition+new Vector3(0,height,0);
    currentState = "waiting";
    // The first wait is 0 to 1.5 seconds. Later waits use the int overload of Random.Range, so
    // they are 5 to 14 or 6 to 14 whole seconds.
    currentWaitTime = Random.Range(0f, 1.5f);
    currentWaitTimerStarted = Time.time;
  }

  void OnMouseDown() {
    if (transform.position == topPosition) {
      if (currentState == "waiting") {
        currentState = "movingDown";
        duration = Random.Range(.2f, .4f);
        startTime = Time.time;
      }
    }
  }
  // Update is called once per frame
  void Update() {
    if (currentState == "waiting") {
      if (currentWaitTimerStarted < (Time.time-currentWaitTime)) {
        //time to move
        if (transform.position == startPosition) {
          //move up
          currentState = "movingUp";
          startTime = Time.time;
          duration = Random.Range(.4f, 1f);
        } else {
          //move down
          currentState = "movingDown";
          duration = Random.Range(.2f, .4f);
          startTime = Time.time;
        }
      }
    }
    if (currentState == "movingUp") {
      float timeSinceStarted = Time.time-startTime;
      // SmoothStep clamps its fraction to 0..1; with duration 0.5, after 0.25 seconds the fraction
      // is 0.5 and the character is halfway up. The 0.05 tolerance snaps it onto topPosition so
      // the exact position tests succeed.
      float percentageComplete = timeSinceStarted/duration;
      transform.position = new Vector3(transform.position.x, Mathf.SmoothStep(startPosition.y, topPosition.y, percentageComplete), 0);
      if (transform.position.y >= topPosition.y-.05f) {
        transform.position = topPosition;
        currentWaitTime = Random.Range(5, 15);
        currentWaitTimerStarted = Time.time;
        currentState = "waiting";
      }
    } else if (currentState == "movingDown") {
      float timeSinceStarted = Time.time-startTime;
      float percentageComplete = timeSinceStarted/duration;
      transform.position = new Vector3(transform.position.x, Mathf.SmoothStep(topPosition.y, startPosition.y, percentageComplete), 0);
      if (transform.position.y <= startPosition.y+.05f) {
        transform.position = startPosition;
        currentWaitTime = Random.Range(6, 15);
        currentWaitTimerStarted = Time.time;
        currentState = "waiting";
      }
    }
  }
}
