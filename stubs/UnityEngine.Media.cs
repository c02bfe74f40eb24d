// Stand-in for Unity's engine API (UnityEngine), written from this game's callers and its start; not
// Unity. Renderers, materials, textures, sprites, particles, animation and audio: state only, nothing
// is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }
    }

    /// <summary>
    /// Alive for a fixed time after its object is enabled.
    /// </summary>
    public class ParticleSystem : Component
    {
        public const float DURATION = 1f;

        public bool IsAlive(bool withChildren = true)
        {
            return gameObject.activeInHierarchy && Time.time - gameObject.activatedTime < DURATION;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    /// <summary>
    /// The clips are missing art, so every state lasts one placeholder length.
    /// </summary>
    public class Animator : Behaviour
    {
        public const float STATE_LENGTH = 1f;

        string state;
        float startTime;

        public void Play(string stateName)
        {
            state = stateName;
            startTime = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, (Time.time - startTime) / STATE_LENGTH);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Keeps which clips play from when to when.
    /// </summary>
    public class AudioSource : Behaviour
    {
        readonly List<(AudioClip clip, float start)> plays = new List<(AudioClip, float)>();

        public AudioClip clip;

        public IEnumerable<AudioClip> playingClips
        {
            get { return plays.Where(p => p.start <= Time.time && Time.time < p.start + p.clip.length).Select(p => p.clip); }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            plays.Add((clip, Time.time));
        }

        /// <summary>
        /// Stops what this source's clip was playing or waiting to play, then plays it after delay.
        /// </summary>
        public void PlayDelayed(float delay)
        {
            plays.RemoveAll(p => p.clip == clip);
            if (clip != null)
            {
                plays.Add((clip, Time.time + delay));
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// Decodes PNG or JPG data into this texture, taking the image's size; false when the data
        /// is no image.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    /// <summary>
    /// Editor drawing only: nothing happens in the player.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
