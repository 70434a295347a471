// Stand-in for Unity (UnityEngine): what shows and sounds. Nothing is drawn or heard: each keeps what it was asked, and the console and the drawing calls write lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Handlers here take only the message; Unity's logMessageReceived passes the message, its
        /// stack trace and a LogType.
        /// </summary>
        public static event Action<string> logMessageReceived;

        internal static void Write(string line)
        {
            logMessageReceived?.Invoke(line);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Write(message?.ToString() ?? "Null");
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            Application.Write("DrawRay " + start + " " + dir + " " + color);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Application.Write("DrawWireCube " + center + " " + size + " " + color);
        }
    }

    public class Animator : Component
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();
        public string state;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            // The state is set at once and the duration is ignored here, whereas Unity blends into
            // the state over that time.
            state = stateName;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            played.Add(clip);
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }
}
