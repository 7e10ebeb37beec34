// A plain stand-in for the Unity engine, no renderer and no physics: game objects, their components and
// the camera. A destroyed object compares equal to null and is false as a bool, as in Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    // Takes effect at the end of the frame, children included.
    public static void Destroy(Object obj) {
      if (obj) {
        Host.destroyAtEndOfFrame(obj);
      }
    }

    public static implicit operator bool(Object obj) { return !(obj is null) && !obj.destroyed; }
    public static bool operator ==(Object a, Object b) { return a && b ? ReferenceEquals(a, b) : !a && !b; }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object other) { return other is Object obj && this == obj; }
    public override int GetHashCode() { return base.GetHashCode(); }
  }

  public sealed class GameObject : Object {
    public string tag = "Untagged";
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) {
      this.name = name;
      transform = new Transform { gameObject = this };
      Host.register(this);
    }

    public Transform transform { get; }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(System.Type componentType) {
      Component component = (Component)System.Activator.CreateInstance(componentType, true);
      component.gameObject = this;
      components.Add(component);
      Host.send(component, "Awake");
      Host.send(component, "OnEnable");
      return component;
    }

    public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

    // Calls the method of that name, private ones included, on every component that has one.
    public void SendMessage(string methodName) {
      // A method that no component has is skipped silently in this stub, unlike Unity, where
      // SendMessage by default logs an error when nothing receives it.
      foreach (Component component in components.ToArray()) {
        Host.send(component, methodName);
      }
    }

    /// <summary>
    /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.Where(o => o.tag == tag).ToArray(); }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
  }

  public class MonoBehaviour : Component {}

  // A hierarchy of translations: a child keeps its offset from its parent.
  public sealed class Transform : Component {
    internal Transform parentTransform;
    Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion localRotation = Quaternion.identity;

    /// <summary>
    /// The parent's rotation and scale never change the world position here, unlike Unity, where
    /// they do.
    /// </summary>
    public Vector3 position {
      get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
      set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
    }

    // Setting the parent keeps the world position.
    public Transform parent {
      get { return parentTransform; }
      set { Vector3 world = position; parentTransform = value; position = world; }
    }

    public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
      Quaternion turn = Quaternion.AngleAxis(angle, axis);
      position = point + turn * (position - point);
      localRotation = turn * localRotation;
    }
  }

  public sealed class Camera : Component {
    public float orthographicSize = 5;

    // The enabled camera tagged "MainCamera".
    public static Camera main { get { return Host.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); } }

    float unitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

    /// <summary>
    /// Maps as an orthographic camera looking along +z, whatever the camera's projection or
    /// rotation, unlike Unity, whose rays follow both.
    /// </summary>
    public Ray ScreenPointToRay(Vector3 position) {
      return new Ray(transform.position + new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0), Vector3.forward);
    }

    public Vector3 WorldToScreenPoint(Vector3 position) {
      Vector3 offset = position - transform.position;
      return new Vector3(offset.x / unitsPerPixel + Screen.width / 2f, offset.y / unitsPerPixel + Screen.height / 2f, offset.z);
    }
  }

  public sealed class Sprite : Object {}

  public sealed class Shader : Object {
    /// <summary>
    /// Any name gives a new shader in this stub, unlike Unity, which gives null for a shader it
    /// cannot find.
    /// </summary>
    public static Shader Find(string name) { return new Shader { name = name }; }
  }

  public sealed class Material : Object {
    public Shader shader;
    public Color color = Color.white;

    public Material(Shader shader) { this.shader = shader; }
  }

  public class Renderer : Component {
    public bool enabled = true;
    public Material material = new Material(Shader.Find("Sprites/Default"));
  }

  public sealed class SpriteRenderer : Renderer {
    public Sprite sprite;
    public string sortingLayerName = "Default";
  }

  public sealed class LineRenderer : Renderer {
    Vector3[] positions = new Vector3[0];
    public float startWidth, endWidth;
    public Color startColor, endColor;

    public int positionCount { get { return positions.Length; } }

    public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
    public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    public Vector3 GetPosition(int index) { return positions[index]; }
  }

  // A box around the object's position, in the xy plane, scaled with it.
  public sealed class BoxCollider : Component {
    public Vector3 size = new Vector3(1, 1, 1);
  }

  // A circle around the object's position, scaled with it.
  public sealed class CircleCollider2D : Component {
    public float radius = .5f;
  }

  public sealed class Rigidbody2D : Component {
    public bool isKinematic;
  }
}

namespace UnityEngine.UI {
  // The game's scripts import this namespace and use nothing from it.
  internal static class Marker {}
}
