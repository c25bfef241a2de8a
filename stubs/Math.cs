// Stand-in for the Unity engine: vectors, rotations and colours.
using System;

namespace UnityEngine;

public struct Vector2
{
    // variables
    public float x, y;

    // properties
    public static Vector2 zero { get { return new Vector2(); } }

    // methods
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
}

public struct Vector3
{
    // variables
    public float x, y, z;

    // properties
    public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
    public static Vector3 up { get { return new Vector3(0f, 1f); } }
    public static Vector3 down { get { return new Vector3(0f, -1f); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
    public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1f / magnitude) : new Vector3(); } }

    // methods
    public Vector3(float x, float y, float z = 0f)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
}

// A rotation, held as Euler angles in degrees that turn about z first, then x, then y.
public struct Quaternion
{
    // properties
    public Vector3 eulerAngles { get; private set; }

    // methods
    public static Quaternion Euler(float x, float y, float z)
    {
        return new Quaternion { eulerAngles = new Vector3((x % 360 + 360) % 360, (y % 360 + 360) % 360, (z % 360 + 360) % 360) };
    }

    // The rotation whose z axis is forward and whose y axis leans to upwards, read off its axes.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized, r = Cross(upwards, f).normalized, u = Cross(f, r);
        return Euler(Degrees(Math.Asin(-f.y)), Degrees(Math.Atan2(f.x, f.z)), Degrees(Math.Atan2(r.y, u.y)));
    }

    private static Vector3 Cross(Vector3 a, Vector3 b)
    {
        return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    private static float Degrees(double radians)
    {
        return (float)(radians * 180 / Math.PI);
    }
}

public struct Color
{
    // variables
    public float r, g, b, a;

    // properties
    public static Color red { get { return new Color { r = 1f, a = 1f }; } }
    /// <summary>
    /// Pure yellow in this stub, with green at 1 and blue at 0, unlike Unity's Color.yellow, whose
    /// RGBA is (1, 0.92, 0.016, 1).
    /// </summary>
    public static Color yellow { get { return new Color { r = 1f, g = 1f, a = 1f }; } }
    public static Color green { get { return new Color { g = 1f, a = 1f }; } }
    public static Color white { get { return new Color { r = 1f, g = 1f, b = 1f, a = 1f }; } }
}
