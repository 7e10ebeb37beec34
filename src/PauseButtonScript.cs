using UnityEngine;

/// <summary>
/// Pauses only during the "Playing" state and only when not already paused.
/// </summary>
public class PauseButtonScript : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }
        
  // Update is called once per frame
  void Update () {

  }

  void OnMouseDown() {
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    Debug.Log("Pause pressed : "+gameLoop.currentGameState);
    if (gameLoop.currentGameState.Equals("Playing")) {
      if (gameLoop.gamePaused == false) {
        Debug.Log("PAUSE!");
        gameLoop.pause();
      }
    }
  }
}
