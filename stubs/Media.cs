// Stand-in for the Unity engine's animation, audio, particles, meshes, textures and immediate-mode
// GUI, for running the game's scripts without Unity. Sound goes to standard output as text and
// what the GUI draws is kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static Dictionary<int, string> hashNames = new Dictionary<int, string>();
        Dictionary<int, object> values = new Dictionary<int, object>();
        Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name)
                hash = hash * 31 + c;
            hashNames[hash] = name;
            return hash;
        }

        // Ties a trigger to a message, as an animation clip's event would be; a trigger may send several.
        public void AddEvent(string trigger, string message)
        {
            if (!events.ContainsKey(trigger))
                events[trigger] = new List<string>();
            events[trigger].Add(message);
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { values[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { values[id] = value; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { values[id] = value; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        /// <summary>
        /// The trigger's events are sent at once, inside SetTrigger, and the trigger stays set. In
        /// Unity, animation events fire when the clip reaches them, and a trigger is reset when a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(int id)
        {
            values[id] = true;
            if (events.TryGetValue(hashNames[id], out List<string> messages))
                foreach (string message in messages)
                    gameObject.SendMessage(message);
        }

        public bool GetBool(string name) { return values.TryGetValue(StringToHash(name), out object v) && (bool)v; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing is heard; the clip's name is printed instead. isPlaying stays true until Stop,
        /// whereas Unity clears it when the clip ends.
        /// </summary>
        public void Play()
        {
            Use();
            isPlaying = true;
            Console.WriteLine("[audio] " + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Use();
            Console.WriteLine("[audio] " + clip.name);
        }

        public void Stop()
        {
            Use();
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets the flag; unlike Unity, no particles are emitted.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Mesh : Object
    {
    }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    public enum EventType { Layout, Repaint }

    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Host.Drawn.Add("label " + position + " \"" + text + "\" alpha " + style.normal.textColor.a.ToString("F2"));
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Host.Drawn.Add("texture " + position + " " + image.width + "x" + image.height);
        }
    }
}
