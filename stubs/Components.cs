// Stand-in for the Unity engine: the components, input, time and attributes the scripts use.
using System;
using System.Linq;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    // variables
    public bool isTrigger;
}

public class Collision2D
{
    // variables
    public Transform transform;
}

public class Rigidbody2D : Component
{
    // variables
    // Held in 3D; the game's forces and positions keep z at 0.
    public Vector3 velocity;

    // methods
    // Mass 1 and no drag: the velocity changes by force × deltaTime.
    public void AddForce(Vector3 force)
    {
        velocity += force * Time.deltaTime;
    }
}

public class SpriteRenderer : Component
{
    // variables
    public Color color = Color.white;
}

public class AudioSource : Behaviour
{
    // properties
    public bool isPlaying { get; private set; }

    // methods
    public void Play()
    {
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }
}

public class Camera : Behaviour
{
    // properties
    public static Camera main { get { return PlayerLoop.objects.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>(); } }

    // methods
    // A screen of 800 × 600 pixels at 100 pixels a world unit, centred on the camera.
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        Vector3 centre = transform.position;
        return new Vector3(centre.x + (position.x - 400f) / 100f, centre.y + (position.y - 300f) / 100f, centre.z + position.z);
    }
}

public static class Input
{
    // variables
    // The host sets these, as the mouse would.
    public static Vector3 mousePosition;
    public static bool leftButtonHeld;

    // methods
    public static bool GetMouseButton(int button)
    {
        return button == 0 && leftButtonHeld;
    }
}

public static class Time
{
    // variables
    public static float timeScale = 1f;

    // properties
    // A frame is 0.02 s of real time.
    public static float deltaTime { get { return 0.02f * timeScale; } }
}

public static class Application
{
    // variables
    // The host ends the game when this is set.
    public static bool hasQuit;

    // methods
    public static void Quit()
    {
        hasQuit = true;
    }
}

public class WaitForSeconds
{
    // variables
    internal readonly float seconds;

    // methods
    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class SerializeField : Attribute
{
}

public class MinAttribute : Attribute
{
    public MinAttribute(float min)
    {
    }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}
