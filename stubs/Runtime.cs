// Stand-in for the Unity engine's runtime services and built-in components (UnityEngine): Transform,
// Time, Application, Debug, PlayerPrefs (a file in the working folder), Resources (placeholder
// pictures beside the build output), Input, audio, Animator, renderers, Camera, Canvas, particles,
// 2D physics bodies and colliders, and Social as the sign-in stand-in. Nothing is drawn or heard;
// contacts are not detected, the host delivers them. Written from how src/ and example/ use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// The host steps these classes through internal members: Input.NextFrame moves keys set since
    /// the last frame into the current one and EndFrame clears them, Rigidbody2D.Step moves a body
    /// by its velocity, and the Reset methods of Input and Social clear their static state.
    /// </summary>
    public class Transform : Component
    {
        /// <summary>
        /// Position is a plain field, so moving a parent leaves its children where they are, unlike
        /// Unity, where children follow their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if ((object)parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if ((object)value != null)
                    value.children.Add(this);
            }
        }

        public void Translate(Vector3 translation) { position += translation; }
    }

    public class RectTransform : Transform
    {
        public Rect rect;

        /// <summary>
        /// Read and written straight from position here, unlike Unity, where it is measured from
        /// the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return position; }
            set { position = new Vector3(value.x, value.y, position.z); }
        }
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;

        /// <summary>
        /// A fixed frame of 1/60 s times timeScale, so about 0.0167 at scale 1, unlike Unity, which
        /// measures the real time since the last frame.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>Reachable; a test may set NotReachable.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.nextScene = name; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, object> stored;

        static Dictionary<string, object> values
        {
            get
            {
                if (stored == null)
                {
                    stored = new Dictionary<string, object>();
                    if (File.Exists(file))
                        foreach (string[] part in File.ReadAllLines(file).Select(l => l.Split('\t')))
                            stored[part[1]] = part[0] == "int" ? int.Parse(part[2]) : part[0] == "float" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
                }
                return stored;
            }
        }

        static T Get<T>(string key, T empty)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : empty;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        /// <summary>
        /// Set calls change only memory; this is the only place the file is written, whereas Unity
        /// also saves on quit.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        /// <summary>For the host's prefs command: one "key = value" line each.</summary>
        public static string Dump()
        {
            return string.Join(Environment.NewLine, values.Select(p => p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A Sprite named after the picture when one lies at Resources/path.png beside the program, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = Path.GetFileName(path) } : null;
        }
    }

    public enum KeyCode { Space }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>The host holds an axis at a value until it changes it.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>The host presses or lets go of a key: GetKeyDown or GetKeyUp is true in the next frame.</summary>
        public static void SetKey(KeyCode key, bool isDown) { (isDown ? nextDown : nextUp).Add(key); }

        internal static void NextFrame()
        {
            down = nextDown;
            up = nextUp;
            nextDown = new HashSet<KeyCode>();
            nextUp = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            axes.Clear();
            nextDown.Clear();
            nextUp.Clear();
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true until Stop, as no clip runs out here, unlike Unity, where it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>No animation plays; its events reach the scripts from the host as SendMessage.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetInteger(string name, int value) { }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startLifetime = 5f, emissionRate = 10f;
        public Color startColor = Color.white;
        public int maxParticles = 1000;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public enum ForceMode2D { Force }

    /// <summary>Mass 1: a force changes the velocity at the next physics step, drag damps it, and the body moves by velocity x deltaTime.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        Vector2 force;

        /// <summary>
        /// Position and mode are ignored, so no turning arises, unlike Unity, where a force away
        /// from the centre of mass also adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { this.force += force; }

        internal void Step()
        {
            float dt = Time.deltaTime;
            velocity = (velocity + force * dt) * (1f / (1f + drag * dt));
            force = Vector2.zero;
            transform.position += new Vector3(velocity.x * dt, velocity.y * dt, 0);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;

        public Collision2D(GameObject other) { gameObject = other; }
    }

    /// <summary>The sign-in stand-in: keeps the best score per board and achievement progress, and prints them on its screens.</summary>
    public static class Social
    {
        static Dictionary<string, long> scores = new Dictionary<string, long>();
        static Dictionary<string, double> progress = new Dictionary<string, double>();

        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best)
                scores[board] = score;
            Console.WriteLine("social: score " + score + " reported to " + board);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            double before;
            Social.progress.TryGetValue(achievementID, out before);
            Social.progress[achievementID] = Math.Max(before, progress);
            Console.WriteLine("social: achievement " + achievementID + " at " + progress + "%");
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("social: leaderboards" + string.Concat(scores.Select(p => Environment.NewLine + "  " + p.Key + ": " + p.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("social: achievements" + string.Concat(progress.Select(p => Environment.NewLine + "  " + p.Key + (p.Value >= 100 ? ": complete" : ": " + p.Value + "%"))));
        }

        internal static void Reset()
        {
            scores.Clear();
            progress.Clear();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("social: signed in");
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Named by the scripts' using directives only.</summary>
    public class GameCenterPlatform { }
}
