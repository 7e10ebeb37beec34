// A plain stand-in for the Unity engine, no renderer and no physics: time, input, the log, the on-screen
// text, the screen, ray hits on box colliders and the placeholder art under Resources/.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
  public static class Time {
    public static float deltaTime { get { return 1 / 60f; } }
    public static float time { get; internal set; }
  }

  public static class Screen {
    public static int width { get { return 1280; } }
    public static int height { get { return 720; } }
  }

  public enum TouchPhase { Began }

  public struct Touch {
    public TouchPhase phase { get; internal set; }
    public Vector2 position { get; internal set; }
  }

  public static class Input {
    internal static Touch[] touches = new Touch[0];

    public static Vector3 mousePosition { get; internal set; }
    public static int touchCount { get { return touches.Length; } }

    public static Touch GetTouch(int index) { return touches[index]; }
  }

  public enum LogType { Log }

  public static class Application {
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static event LogCallback logMessageReceived;

    internal static void log(string message) {
      if (logMessageReceived != null) {
        logMessageReceived(message, "", LogType.Log);
      }
    }

    internal static void clearListeners() { logMessageReceived = null; }
  }

  public static class Debug {
    public static void Log(object message) {
      System.Console.WriteLine(message);
      Application.log("" + message);
    }
  }

  public static class GUI {
    // What the last OnGUI pass drew: the text "screen".
    public static readonly List<string> drawnText = new List<string>();

    public static string TextArea(Rect position, string text) {
      drawnText.Add(text);
      return text;
    }
  }

  public struct RaycastHit {
    public Transform transform { get; internal set; }
  }

  public static class Physics {
    // Box colliders only, as 3D physics sees no 2D colliders.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
      GameObject hit = Host.colliderUnder(ray, true);
      hitInfo = new RaycastHit { transform = hit ? hit.transform : null };
      return hit;
    }
  }

  // Reads the PNG files under Resources/ beside the running program.
  public static class Resources {
    static string folder { get { return Path.Combine(System.AppContext.BaseDirectory, "Resources"); } }

    public static T Load<T>(string path) where T : Object {
      string file = Path.Combine(folder, path + ".png");
      return File.Exists(file) ? (T)(Object)sprite(file) : null;
    }

    public static T[] LoadAll<T>(string path) where T : Object {
      return Directory.GetFiles(Path.Combine(folder, path), "*.png").OrderBy(f => f, System.StringComparer.Ordinal).Select(f => (T)(Object)sprite(f)).ToArray();
    }

    static Sprite sprite(string file) { return new Sprite { name = Path.GetFileNameWithoutExtension(file) }; }
  }
}
