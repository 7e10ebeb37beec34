/*
 * Shared helpers for the depth animation of matchable pieces and for clearing a level: pieces fly
 * in to z = 0, fly out along +z, and KillAllItems destroys every object under the six tags it
 * searches.
 */
using UnityEngine;

public static class GlobalFunctions {
  public static void ZoomToPlace(GameObject thisObject) {
    if (thisObject.transform.position.z != 0) {
      // Advances 50 units per second until z passes 0, then snaps to exactly 0 on the next call
      // and marks the piece active. A piece spawned at z = -25 arrives in about half a second.
      if (thisObject.transform.position.z < 0) {
        Vector3 travelAmount = new Vector3(0, 0, 50 * Time.deltaTime);
        thisObject.transform.position += travelAmount;
      } else {
        thisObject.transform.position = new Vector3(thisObject.transform.position.x, thisObject.transform.position.y, 0);
        thisObject.GetComponent<MatchableObject>().active = true;
      }
    }
  }

  public static void ZoomAway(GameObject thisObject) {
    // At 250 units per second a piece leaving z = 0 passes MatchableObject's z = 150 cut-off after
    // about 0.6 seconds.
    Vector3 travelAmount = new Vector3(0, 0, 250 * Time.deltaTime);
    thisObject.transform.position += travelAmount;
  }

  public static void KillAllItems() {
    GameObject[] objects = GameObject.FindGameObjectsWithTag("storedMatchable");
    foreach (GameObject go in objects) {
      UnityEngine.Object.Destroy(go);
    }

    objects = GameObject.FindGameObjectsWithTag("matchable");
    foreach (GameObject go in objects) {
      UnityEngine.Object.Destroy(go);
    }

    objects = GameObject.FindGameObjectsWithTag("incoming");
    foreach (GameObject go in objects) {
      UnityEngine.Object.Destroy(go);
    }

    objects = GameObject.FindGameObjectsWithTag("outgoing");
    foreach (GameObject go in objects) {
      UnityEngine.Object.Destroy(go);
    }

    objects = GameObject.FindGameObjectsWithTag("storageUnit");
    foreach (GameObject go in objects) {
      UnityEngine.Object.Destroy(go);
    }

    objects = GameObject.FindGameObjectsWithTag("shinySurface");
    foreach (GameObject go in objects) {
      UnityEngine.Object.Destroy(go);
    }
  }
}
