// Stand-in for the Unity engine's built-in components and services that the game's scripts call:
// time, log, input, camera, renderers, sound, animation and particle effects. They keep what they
// were told so that a run can read it; nothing is drawn or heard. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Engine.frame * Engine.step; } }
        /// <summary>
        /// Always the fixed engine step. Unity's deltaTime is the measured time of the last frame
        /// and varies.
        /// </summary>
        public static float deltaTime { get { return Engine.step; } }
        public static float fixedDeltaTime { get { return Engine.step; } }
    }

    public static class Debug
    {
        // Where the lines go; the host program may point it elsewhere.
        public static Action<string> output = Console.WriteLine;

        public static void Log(object message)
        {
            output(message?.ToString());
        }

        public static void LogError(object message)
        {
            // Goes to the same output as Log with no marking. Unity logs this as an error,
            // separate from ordinary messages.
            output(message?.ToString());
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    // The device's state, set by the host program.
    public static class Input
    {
        public static List<Touch> touches = new List<Touch>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool[] mouseButtons = new bool[3];
        public static Gyroscope gyro = new Gyroscope();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }

    public static class Application
    {
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    // Orthographic, looking down the z axis from its transform.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Fixed at a 1080 × 1920 portrait screen. In Unity these are read-only and report the real
        /// size of the camera's view.
        /// </summary>
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfWidth = orthographicSize * pixelWidth / pixelHeight;
            return Mathf.Abs(p.x - c.x) <= halfWidth && Mathf.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public class Material
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        [NonSerialized] internal bool visible;

        // A renderer that leaves every enabled camera's view gets OnBecameInvisible once; one put
        // away (deactivated) is no longer seen.
        internal static void CheckVisibility()
        {
            Camera[] cameras = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
            {
                bool seen = r.enabled && cameras.Any(c => c.Sees(r.transform.position));
                if (r.visible && !seen)
                {
                    // Only leaving a view is reported. Unity also sends OnBecameVisible when a
                    // renderer comes into view, which this stub never does.
                    Engine.SendToObject(r.gameObject, "OnBecameInvisible");
                }
                r.visible = seen;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    // Plays on creation; alive while playing, and a one-shot effect only for its duration.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        bool playing;
        float playedAt;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < playedAt + duration); }
        }

        internal override void OnAwake()
        {
            Play(false);
        }

        public void Play(bool withChildren = true)
        {
            playing = true;
            playedAt = Time.time;
            Each(withChildren, p => p.Play(false));
        }

        public void Stop(bool withChildren = true)
        {
            playing = false;
            Each(withChildren, p => p.Stop(false));
        }

        /// <summary>
        /// Does nothing here. Unity's Clear removes every particle the system has already emitted.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }

        public bool IsAlive(bool withChildren = true)
        {
            return isPlaying || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p.isPlaying);
        }

        void Each(bool withChildren, Action<ParticleSystem> action)
        {
            if (withChildren)
            {
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>().Where(p => p != this))
                {
                    action(p);
                }
            }
        }
    }
}
