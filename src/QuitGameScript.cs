using UnityEngine;

/// <summary>
/// Quitting is accepted only from the paused state.
/// </summary>
public class QuitGameScript : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }
        
  // Update is called once per frame
  void Update () {

  }

  void OnMouseDown() {
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    if (gameLoop.gamePaused == true) {
      Debug.Log("QUIT GAME!");
      gameLoop.quitGame();
    }
  }
}
