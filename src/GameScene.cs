using UnityEngine;

/// <summary>
/// The start: builds in code what the game's scene holds, the main camera with the game's
/// controller, and the buttons along the right edge, clear of the play field.
/// </summary>
public static class GameScene {
  public static void build() {
    GameObject mainCamera = new GameObject("Main Camera");
    mainCamera.tag = "MainCamera";
    mainCamera.transform.position = new Vector3(0, 0, -10);
    mainCamera.AddComponent<Camera>();
    mainCamera.AddComponent<LineRenderer>().enabled = false;
    mainCamera.AddComponent<GameLoop>();
    mainCamera.AddComponent<OnTouchDown>();
    mainCamera.AddComponent<ConsoleToGUI>();
    addButton("Pause button", 4f).AddComponent<PauseButtonScript>();
    addButton("Resume button", 2.5f).AddComponent<ResumeGameScript>();
    addButton("Quit button", 1f).AddComponent<QuitGameScript>();
    addButton("Classic button", -1f).AddComponent<StartGameScript>().gameType = "Classic";
    addButton("Zen button", -2.5f).AddComponent<StartGameScript>().gameType = "Zen";
  }

  static GameObject addButton(string name, float y) {
    GameObject button = new GameObject(name);
    button.transform.position = new Vector3(8f, y, 0);
    button.AddComponent<BoxCollider>();
    return button;
  }
}
