// Stand-in for the Unity engine's player loop: the scene, its frames, time, keys and scene loading.
// The example program drives it through PlayerLoop, which the engine itself does not have.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        static int _frame;

        // Runs frames for that many seconds, holding the given keys down the whole time.
        public static void Run(float seconds, params KeyCode[] keys)
        {
            held.UnionWith(keys);
            for (int n = (int)MathF.Round(seconds / FrameTime); n > 0; n--) Frame();
            held.Clear();
        }

        // What the editor's Scene view does: OnDrawGizmos on each behaviour.
        public static void DrawGizmos()
        {
            foreach (var behaviour in Behaviours().ToList()) behaviour.Call("OnDrawGizmos");
        }

        static void Frame()
        {
            Time.time = ++_frame * FrameTime;
            Time.deltaTime = FrameTime;
            var live = Behaviours().ToList();
            foreach (var behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // Each is checked as its turn comes, so one that an earlier Update ended or switched off is skipped.
            foreach (var behaviour in live.Where(b => b && b.enabled && b.gameObject.activeInHierarchy)) behaviour.Call("Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
            {
                if (invokes.Remove(due)) due.target.Call(due.method);
            }
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled);
        }

        // The scene's objects stop updating and test false, and their pending Invokes are dropped.
        internal static void EndScene()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            invokes.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { UpArrow = 273, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => PlayerLoop.held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !PlayerLoop.heldBefore.Contains(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene _active;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("scene " + sceneName);
            PlayerLoop.EndScene();
            _active = new Scene { name = sceneName };
        }
    }
}
