// Stand-in for UnityEngine's blank art and sound (Texture2D, Shader, Material, Renderer, AudioClip, AudioSource, AudioListener, BoxCollider) and Animator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Blank: keeps the bytes it was made from; the size comes from a PNG header when there is one.</summary>
    public class Texture2D : Texture
    {
        internal byte[] data = new byte[0];

        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal Texture2D(byte[] bytes) : this(8, 8)
        {
            data = bytes;
            if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
        }

        public byte[] EncodeToPNG()
        {
            return data;
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        public Material(Shader shader)
        {
        }

        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
    }

    /// <summary>Blank: every clip lasts Length seconds.</summary>
    public class AudioClip : Object
    {
        internal const float Length = 1f;
    }

    /// <summary>Play state only; nothing is heard. A clip that starts prints its name; one that does not loop ends after its length.</summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float end;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < end - 1e-4f); }
            private set { playing = value; }
        }

        public void Play()
        {
            isPlaying = clip != null;
            end = Time.time + AudioClip.Length;
            Started(clip);
        }

        private static void Started(AudioClip started)
        {
            if (started != null)
            {
                Debug.Log("[Audio] " + started.name);
            }
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Started(clip);
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    /// <summary>Plays a state for StateTime seconds. Where the scene listing names an animation event for
    /// this object and state, that method is sent to the object (or its nearest parent having it) when the state ends.
    /// An inactive object plays nothing.</summary>
    public class Animator : Behaviour
    {
        public static float StateTime = 1f;

        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private int playCount;

        public void Play(string stateName)
        {
            Enter(stateName);
        }

        /// <summary>An int parameter that the listing names as "Param=value" enters that state (the controller's transition).</summary>
        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
            Enter(name + "=" + value);
        }

        private void Enter(string state)
        {
            var events = SceneLoader.animatorEvents;
            if (!gameObject.activeInHierarchy || events == null || !events.IsObject || !((IDictionary)events).Contains(name) || !((IDictionary)events[name]).Contains(state))
            {
                return;
            }
            int play = ++playCount;
            var method = (string)events[name][state];
            var target = gameObject;
            EngineLoop.AddTimer(null, null, StateTime, -1f, () =>
            {
                // Sent to the nearest object upward that has the method: blank objects carry no scripts.
                var receiver = target ? target.transform : null;
                while (receiver != null && !receiver.gameObject.components.OfType<MonoBehaviour>().Any(m => EngineLoop.FindMethod(m.GetType(), method) != null))
                {
                    receiver = receiver.parent;
                }
                if (receiver != null && play == playCount)
                {
                    receiver.SendMessage(method);
                }
            });
        }
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
    }
}

// IconManager.cs names this namespace in a using; nothing from it is called.
namespace UnityEngine.SocialPlatforms
{
}
