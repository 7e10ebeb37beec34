// A plain stand-in for the Unity engine, no renderer and no physics: the host's part. It keeps the
// scene's objects, runs the frames and turns mouse presses and touches at world points into input.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public static class Host {
    static readonly List<GameObject> scene = new List<GameObject>();
    static readonly List<Object> toDestroy = new List<Object>();
    static readonly HashSet<Component> started = new HashSet<Component>();
    static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

    // The live objects, in the order they were created.
    public static IEnumerable<GameObject> objects { get { return scene; } }

    internal static void register(GameObject obj) { scene.Add(obj); }
    internal static void destroyAtEndOfFrame(Object obj) { toDestroy.Add(obj); }

    // An empty scene at time 0.
    public static void Reset() {
      scene.Clear();
      toDestroy.Clear();
      started.Clear();
      Time.time = 0;
      Application.clearListeners();
    }

    // Messages are found by name, private methods included.
    internal static void send(Component component, string message) {
      (System.Type, string) key = (component.GetType(), message);
      if (!messages.TryGetValue(key, out MethodInfo method)) {
        method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        messages[key] = method;
      }
      if (method != null) {
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
      }
    }

    // Start once before a component's first Update, then Update, then OnGUI, then the destroys.
    public static void Frame() {
      Time.time += Time.deltaTime;
      List<Component> components = scene.SelectMany(o => o.components).ToList();
      foreach (Component component in components.Where(c => started.Add(c))) {
        send(component, "Start");
      }
      foreach (Component component in components) {
        send(component, "Update");
      }
      GUI.drawnText.Clear();
      foreach (Component component in components) {
        send(component, "OnGUI");
      }
      foreach (Object obj in toDestroy) {
        obj.destroyed = true;
        if (obj is Component component) {
          component.gameObject.components.Remove(component);
        }
      }
      toDestroy.Clear();
      foreach (GameObject obj in scene.Where(o => ancestors(o).Any(a => a.destroyed))) {
        obj.destroyed = true;
      }
      foreach (GameObject obj in scene.Where(o => o.destroyed)) {
        obj.components.ForEach(c => c.destroyed = true);
      }
      scene.RemoveAll(o => o.destroyed);
      started.RemoveWhere(c => c.destroyed);
    }

    static IEnumerable<GameObject> ancestors(GameObject obj) {
      for (Transform t = obj.transform.parentTransform; !(t is null); t = t.parentTransform) {
        yield return t.gameObject;
      }
    }

    public static void Wait(float seconds) {
      for (int i = 0; i < System.Math.Round(seconds / Time.deltaTime); i++) {
        Frame();
      }
    }

    // The collider under the ray that is nearest the camera; on a tie, the one created first.
    internal static GameObject colliderUnder(Ray ray, bool boxesOnly) {
      GameObject nearest = null;
      float nearestDepth = float.MaxValue;
      foreach (GameObject obj in scene) {
        Vector3 offset = ray.origin - obj.transform.position, scale = obj.transform.localScale;
        BoxCollider box = obj.GetComponent<BoxCollider>();
        CircleCollider2D circle = boxesOnly ? null : obj.GetComponent<CircleCollider2D>();
        bool under = box && System.Math.Abs(offset.x) <= box.size.x * System.Math.Abs(scale.x) / 2 && System.Math.Abs(offset.y) <= box.size.y * System.Math.Abs(scale.y) / 2
          || circle && offset.x * offset.x + offset.y * offset.y <= System.Math.Pow(circle.radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y)), 2);
        float depth = -offset.z;
        if (under && depth >= 0 && depth < nearestDepth) {
          nearest = obj;
          nearestDepth = depth;
        }
      }
      return nearest;
    }

    static Vector3 toScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    // A mouse press and release at a world point: OnMouseDown to the collider under it, OnMouseUp to
    // the same object a frame later.
    public static void Click(Vector3 world) { Drag(world, world, 1); }

    // The mouse follows from one world point to the other while held, over the given number of frames.
    public static void Drag(Vector3 from, Vector3 to, int frames = 30) {
      Input.mousePosition = toScreen(from);
      GameObject pressed = colliderUnder(Camera.main.ScreenPointToRay(Input.mousePosition), false);
      if (pressed) {
        pressed.SendMessage("OnMouseDown");
      }
      for (int i = 1; i <= frames; i++) {
        Input.mousePosition = toScreen(from + (to - from) * ((float)i / frames));
        Frame();
      }
      if (pressed) {
        pressed.SendMessage("OnMouseUp");
      }
      Frame();
    }

    // A touch that begins at a world point, seen through Input for one frame.
    public static void Touch(Vector3 world) {
      Vector3 screen = toScreen(world);
      Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(screen.x, screen.y) } };
      Frame();
      Input.touches = new Touch[0];
    }
  }
}
