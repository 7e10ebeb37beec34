/*
 * Moves one start-screen sprite outward in a straight line while it spins, and destroys it once it
 * is more than 14 units from the origin. Movement halts while the remove-ads panel is shown.
 */
using UnityEngine;

public class StartScreenSprite : MonoBehaviour {
  private Vector3 movementVector;
  private int speed;
  private float rotation;

  // Update is called once per frame
  void Update() {
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    if (gameLoop.showingRemoveAdsPanel == false) {
      if (gameLoop.gameType.StartsWith("Zen")) {
        // speed is an int, so speed / 2 is integer division: 5 becomes 2 and 20 becomes 10 in Zen
        // modes.
        this.transform.position += movementVector * (speed / 2) * Time.deltaTime;
        this.gameObject.transform.Rotate(0, 0, rotation * Time.deltaTime);
        if (Vector3.Distance(this.transform.position, Vector3.zero) > 14) {
          Destroy(this.gameObject);
        }
      } else {
        this.transform.position += movementVector * speed * Time.deltaTime;
        this.gameObject.transform.Rotate(0, 0, rotation * Time.deltaTime);
        if (Vector3.Distance(this.transform.position, Vector3.zero) > 14) {
          Destroy(this.gameObject);
        }
      }
    }
  }

  public void Setup(float angle) {
    rotation = Random.Range(-80, 80);
    float somescale = Random.Range(.6f, 1f);
    transform.localScale = new Vector3(somescale, somescale, somescale);
    speed = 5;

    // 90 degrees gives (1, 0, 0).
    movementVector = new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle), 0).normalized;
  }

  public void startZoom() {
    speed = 20;
  }
}
