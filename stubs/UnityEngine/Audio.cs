// Stand-in for the Unity engine's audio and resources: clips hold their samples, nothing is heard,
// and Resources reads the Resources folder beside the program.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal readonly float[] data;

        public AudioClip(string name, float[] data, int channels, int frequency)
        {
            this.name = name;
            this.data = data;
            this.channels = channels;
            this.frequency = frequency;
        }

        public int channels { get; }
        public int frequency { get; }
        public int samples => data.Length / channels;
        public float length => (float)samples / frequency;

        // Stand-in only: reads a 16-bit PCM .wav, as the engine imports one.
        public static AudioClip FromWav(string path)
        {
            var bytes = File.ReadAllBytes(path);
            int channels = 1, frequency = 44100;
            for (int at = 12, size; at + 8 <= bytes.Length; at += 8 + size + (size & 1))
            {
                size = BitConverter.ToInt32(bytes, at + 4);
                var id = Encoding.ASCII.GetString(bytes, at, 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, at + 10);
                    frequency = BitConverter.ToInt32(bytes, at + 12);
                }
                if (id == "data")
                {
                    var data = new float[size / 2];
                    for (int i = 0; i < data.Length; i++) data[i] = BitConverter.ToInt16(bytes, at + 8 + 2 * i) / 32768f;
                    return new AudioClip(Path.GetFileNameWithoutExtension(path), data, channels, frequency);
                }
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        float _start = float.NaN;

        public AudioClip clip { get; set; }

        public void Play() => _start = Time.time;

        // The samples of the channel just before the play position; zeros before Play and after the clip's end.
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples);
            int position = float.IsNaN(_start) ? -1 : (int)((Time.time - _start) * clip.frequency);
            if (position < 0 || position > clip.samples) return;
            for (int i = 0; i < samples.Length; i++)
            {
                int frame = position - samples.Length + i;
                if (frame >= 0) samples[i] = clip.data[frame * clip.channels + channel];
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound " + clip.name);
    }

    public static class Resources
    {
        // A missing file gives null; a .prefab gives an empty GameObject asset of that name.
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav")) return AudioClip.FromWav(file + ".wav") as T;
            if (typeof(T) == typeof(GameObject) && File.Exists(file + ".prefab")) return new GameObject(path, true) as T;
            return null;
        }
    }
}
