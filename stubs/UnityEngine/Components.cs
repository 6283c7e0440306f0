// Stand-in for the Unity engine's rendering, animation, particles, physics and debug drawing: plain records
// of what this project sets, with nothing drawn or simulated beyond that.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// LogError prints to standard output just like Log in this stub, while Unity records it in
        /// the console as an error.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"line {from} {to}");
    }

    public static class Shader
    {
        static readonly List<string> _names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!_names.Contains(name)) _names.Add(name);
            return _names.IndexOf(name);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> _values = new Dictionary<int, object>();

        public void SetFloat(int nameID, float value) => _values[nameID] = value;
        public float GetFloat(string name) => _values.TryGetValue(Shader.PropertyToID(name), out var v) ? (float)v : 0;
        public void SetColor(string name, Color value) => _values[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => _values.TryGetValue(Shader.PropertyToID(name), out var v) ? (Color)v : default;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX { get; set; }
    }

    public class Animator : Behaviour
    {
        // Stand-in only: the triggers set so far, in order.
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class ParticleSystem : Component
    {
        float _start = float.NegativeInfinity;

        public float duration { get; set; } = 5;
        public float time => Time.time - _start;
        public bool isPlaying => time < duration;

        public void Play() => _start = Time.time;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Here the first camera on any active object counts, unlike Unity, where Camera.main is
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity { get; set; } = 7;
        public Vector3 angularVelocity { get; set; }

        // The stand-in's bodies do not turn, so their own axes are the world's.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            var velocity = angularVelocity + torque * Time.deltaTime;
            angularVelocity = velocity.magnitude > maxAngularVelocity ? velocity * (maxAngularVelocity / velocity.magnitude) : velocity;
        }
    }
}
