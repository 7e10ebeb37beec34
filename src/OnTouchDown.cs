using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forwards each new touch to whatever its ray hits as OnMouseDown, so touch devices trigger the
/// same handlers as mouse clicks.
/// </summary>
public class OnTouchDown : MonoBehaviour {

  // Update is called once per frame
  void Update () {
    RaycastHit hit = new RaycastHit();
    for (int i = 0; i < Input.touchCount; ++i) {
      if (Input.GetTouch(i).phase.Equals(TouchPhase.Began)) {
        // Construct a ray from the current touch coordinates
        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
        // Physics.Raycast uses 3D colliders only.
        if (Physics.Raycast(ray, out hit)) {
          hit.transform.gameObject.SendMessage("OnMouseDown");
        }
      }

    }
  }
}
