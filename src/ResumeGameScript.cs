using UnityEngine;

/// <summary>
/// Unpauses only when the game is currently paused.
/// </summary>
public class ResumeGameScript : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }
        
  // Update is called once per frame
  void Update () {

  }

  void OnMouseDown() {
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    if (gameLoop.gamePaused == true) {
      Debug.Log("UNPAUSE!");
      gameLoop.unPause();
    }
  }
}
