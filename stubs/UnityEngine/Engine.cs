// Stand-in for the Unity engine: time, input, logging, resources, scenes, animation, audio,
// cameras, gizmos, assets and the Inspector's attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1 / 60f;
    }

    public enum KeyCode
    {
        None,
        Return,
        Escape,
        Space,
        E,
        X,
        Z
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static float horizontal;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitRequested = true;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.resources.TryGetValue(path, out Object asset) ? asset : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class AudioSettings
    {
        public static double dspTime => Host.Time;
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
        public int samples, frequency;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool isPlaying;
        public double scheduledTime;

        public void Play()
        {
            isPlaying = true;
            Host.Played.Add(clip.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => Host.Played.Add(clip.name);

        public void PlayScheduled(double time)
        {
            scheduledTime = time;
            Play();
        }

        public override string ToString() => $"AudioSource {clip?.name} {(isPlaying ? "playing" : "stopped")} pitch {pitch:0.##} volume {volume:0.##}";
    }

    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        /// <summary>The controller asset, given by the host: trigger to the state it starts and that state's length.</summary>
        public Dictionary<string, (string state, float length)> states = new Dictionary<string, (string, float)>();
        /// <summary>Every trigger set, in order.</summary>
        public List<string> triggers = new List<string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "";
        float stateTimeLeft;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (states.TryGetValue(name, out var next)) (state, stateTimeLeft) = next;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        void Update()
        {
            if ((stateTimeLeft -= Time.deltaTime) <= 0) state = "";
        }

        public override string ToString() =>
            $"Animator{(enabled ? "" : " off")} state '{state}' trigger {triggers.LastOrDefault()} {string.Join(" ", bools.Where(b => b.Value).Select(b => b.Key))}";
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => state == name;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Object.FindObjectOfType<Camera>();
        public override string ToString() => $"Camera fov {fieldOfView:0.#}";
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public override string ToString() => $"CanvasGroup alpha {alpha:0.##}";
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmos: wire sphere at {center} radius {radius:0.##} {color}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };
    }
}
