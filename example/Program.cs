// The host runner: builds the scene through GameScene, then reads commands from standard input until
// its end. Points are in world coordinates.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

const string usage = "usage: wait SECONDS | click X Y | drag X1 Y1 X2 Y2 | touch X Y | show";

GameScene.build();
string line;
while ((line = Console.ReadLine()) != null) {
  string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
  if (words.Length == 0) {
    continue;
  }
  float[] n = new float[words.Length - 1];
  bool numbers = words.Skip(1).Select((w, i) => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out n[i])).All(ok => ok);
  switch (numbers ? words[0] + " " + n.Length : "") {
    case "wait 1": Host.Wait(n[0]); break;
    case "click 2": Host.Click(new Vector3(n[0], n[1], 0)); break;
    case "drag 4": Host.Drag(new Vector3(n[0], n[1], 0), new Vector3(n[2], n[3], 0)); break;
    case "touch 2": Host.Touch(new Vector3(n[0], n[1], 0)); break;
    case "show 0": show(); break;
    default: Console.WriteLine(usage); break;
  }
}

// The text "screen": the game's state, every live object, the enabled lines and the on-screen log.
static void show() {
  GameLoop game = Camera.main.GetComponent<GameLoop>();
  Console.WriteLine($"== state {game.currentGameState}, level {game.levelNo}, slots {game.storageGridFillCount} of {game.numberOfSlotsInThisLevel}, paused {game.gamePaused}, dead {game.isDead}");
  foreach (GameObject obj in Host.objects) {
    SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
    Console.WriteLine($"   {obj.name} [{obj.tag}]{(sprite ? " " + sprite.sprite.name : "")} at {obj.transform.position}");
    LineRenderer laser = obj.GetComponent<LineRenderer>();
    if (laser && laser.enabled) {
      Console.WriteLine("     line " + string.Join(" to ", Enumerable.Range(0, laser.positionCount).Select(laser.GetPosition)));
    }
  }
  Console.WriteLine("== log\n" + string.Join("\n", GUI.drawnText));
}
