// Stand-in for the Unity 4 engine's built-in components: 2D physics, sprites, animation, camera and sound.
// Nothing is drawn or heard: sounds print `sound NAME` and `stop NAME`.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Moved by its velocity each frame; falls at 9.81 times gravityScale.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime / mass, velocity.y + force.y * Time.deltaTime / mass);
    }

    /// <summary>A box of size times its object's localScale, centred on the object.</summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 d = transform.position - other.transform.position, s = transform.localScale, o = other.transform.localScale;
            return Math.Abs(d.x) * 2 < Math.Abs(size.x * s.x) + Math.Abs(other.size.x * o.x)
                && Math.Abs(d.y) * 2 < Math.Abs(size.y * s.y) + Math.Abs(other.size.y * o.y);
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Sprite : Object
    {
        public Vector2 size = new Vector2(1, 1);
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        /// <summary>A box at the object's position of the sprite's size times localScale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 s = (this as SpriteRenderer)?.sprite?.size ?? Vector2.zero;
                var k = transform.localScale;
                return new Bounds(transform.position, new Vector3(s.x * k.x, s.y * k.y, 0));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => values[name] = value;
    }

    /// <summary>Clips do nothing; Play keeps the clip's name.</summary>
    public class Animation : Component
    {
        public string playing;
        public void Play(string clip = "default") => playing = clip;
    }

    /// <summary>Orthographic, 5 units half-height, over a 600 x 1000 pixel screen.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main =>
            Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = orthographicSize * 2 / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Say("sound", clip);
        public void Play() => Say("sound", clip);
        public void Stop() => Say("stop", clip);

        static void Say(string what, AudioClip clip)
        {
            if (AudioListener.volume > 0) Console.WriteLine(what + " " + clip?.name);
        }
    }
}
