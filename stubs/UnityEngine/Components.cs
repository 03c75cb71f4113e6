// Stand-in for Unity's engine API: a plain replacement, not Unity. The components, assets and services the
// scripts call; the host moves bodies and raises collisions in place of the physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Collision2D { }

    public class AudioSource : Component { public AudioClip clip; }
    public class Camera : Component { public Rect rect = new Rect(0, 0, 1, 1); }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public void AddForce(Vector2 force) => velocity += force;
    }

    // Set by the host, as the window would be.
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Input
    {
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { public Sprite sprite; }
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    // Loading destroys what DontDestroyOnLoad did not keep; the host then builds the scene.
    public static class SceneManager
    {
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            // Objects go and the active index changes at once, unlike Unity, which loads the scene
            // in the next frame.
            Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(Engine.Remove);
            active = sceneBuildIndex;
        }
    }
}
