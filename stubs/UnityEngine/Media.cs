// Stand-in for the Unity engine's sound, cameras, animation and art (UnityEngine). Nothing is played,
// animated or drawn: they keep the state that the scripts set, for the host to print.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        bool played;
        public bool isPlaying => played && enabled;
        public void Play() => played = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Animator : Behaviour
    {
        /// <summary>For the host: the scene's animation events, by trigger: after the delay, in scaled
        /// time, the method is sent to the animator's own object.</summary>
        public readonly Dictionary<string, (float delay, string method)> events = new Dictionary<string, (float, string)>();

        public void SetTrigger(string name)
        {
            if (events.TryGetValue(name, out var e)) EngineLoop.At(EngineLoop.now + e.delay, this, () => gameObject.SendMessage(e.method));
        }

        public void SetInteger(string name, int value) { }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public void SetTexture(string name, Texture value)
        {
            if (name == "_MainTex") mainTexture = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            if (name == "_MainTex") mainTextureOffset = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
