// A plain stand-in for the Unity engine, no renderer and no physics: the vector, rotation, colour and
// random-number types that the game calls, with Unity's formulas.
namespace UnityEngine {
  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
    public Vector3 normalized { get { float length = magnitude; return length > 1e-5f ? this / length : zero; } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    // Approximate, as in Unity: equal when less than 1e-5 apart.
    public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
    public override int GetHashCode() { return (x, y, z).GetHashCode(); }
    public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }

    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

    // Returns the target itself once it is within reach.
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
      Vector3 toTarget = target - current;
      float distance = toTarget.magnitude;
      return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget / distance * maxDistanceDelta;
    }

    internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
  }

  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
  }

  public struct Quaternion {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      Vector3 n = axis.normalized;
      float half = angle * Mathf.Deg2Rad / 2, sin = Mathf.Sin(half);
      return new Quaternion(n.x * sin, n.y * sin, n.z * sin, Mathf.Cos(half));
    }

    // Unity's order: around z, then x, then y.
    internal static Quaternion Euler(Vector3 angles) {
      return AngleAxis(angles.y, new Vector3(0, 1, 0)) * AngleAxis(angles.x, new Vector3(1, 0, 0)) * AngleAxis(angles.z, Vector3.forward);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      Vector3 u = new Vector3(q.x, q.y, q.z);
      Vector3 t = Vector3.Cross(u, v) * 2;
      return v + t * q.w + Vector3.Cross(u, t);
    }
  }

  public static class Mathf {
    public const float Deg2Rad = (float)(System.Math.PI / 180);

    public static float Sin(float f) { return (float)System.Math.Sin(f); }
    public static float Cos(float f) { return (float)System.Math.Cos(f); }
    public static float Floor(float f) { return (float)System.Math.Floor(f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * System.Math.Clamp(t, 0, 1); }

    public static float SmoothStep(float from, float to, float t) {
      t = System.Math.Clamp(t, 0, 1);
      t = -2 * t * t * t + 3 * t * t;
      return to * t + from * (1 - t);
    }
  }

  public static class Random {
    /// <summary>
    /// An unseeded System.Random, so each run draws a different sequence and there is no way to
    /// reseed it in this stub, unlike Unity, whose Random can be reseeded through Random.InitState.
    /// </summary>
    static readonly System.Random generator = new System.Random();

    // The maximum is excluded.
    public static int Range(int min, int max) { return min < max ? generator.Next(min, max) : min; }
    // The maximum is included.
    public static float Range(float min, float max) { return min + (max - min) * generator.Next(0x1000001) / 0x1000000; }
  }

  public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color red { get { return new Color(1, 0, 0, 1); } }
    public static Color white { get { return new Color(1, 1, 1, 1); } }
    public static Color blue { get { return new Color(0, 0, 1, 1); } }
    public static Color yellow { get { return new Color(1, .92f, .016f, 1); } }
  }

  public struct Rect {
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
  }

  public struct Ray {
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

    public Vector3 GetPoint(float distance) { return origin + direction * distance; }
  }
}
