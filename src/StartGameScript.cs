using UnityEngine;

/// <summary>
/// Starts a game of its gameType, only from the start screen.
/// </summary>
public class StartGameScript : MonoBehaviour {
  public string gameType;

  void OnMouseDown() {
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    if (gameLoop.currentGameState == "StartScreen") {
      Debug.Log("START GAME! " + gameType);
      gameLoop.startGame(gameType);
    }
  }
}
