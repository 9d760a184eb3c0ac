// Stand-in for the Unity engine (not Unity's code): sprites, textures, downloads, cameras, canvases,
// sound and effects, a tiny Animation that sends one event, and the bridge to Java plugins. There is
// no renderer or speaker: what would be seen or heard is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot arguments are ignored and the sprite keeps only its texture, while a
        /// Unity sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, name = "texture " + texture.width + "x" + texture.height };
    }

    /// <summary>Reads file:// and http(s) URLs; only PNG data makes a texture.</summary>
    public class WWW : IDisposable
    {
        readonly Task<byte[]> download;
        int width, height;
        string failure;

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                download = uri.IsFile ? Task.FromResult(File.ReadAllBytes(uri.LocalPath)) : new HttpClient().GetByteArrayAsync(uri);
            }
            catch (Exception e) { failure = e.Message; }
        }

        public bool isDone => download == null || download.IsCompleted;

        public string error
        {
            get
            {
                if (failure != null || !isDone) return failure;
                if (download.IsFaulted) return download.Exception.InnerException.Message;
                var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
                var data = download.Result;
                if (data.Length < 24 || !data.Take(8).SequenceEqual(png)) return "the data is not a PNG image";
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return null;
            }
        }

        public Texture2D texture => error == null ? new Texture2D(width, height) : null;

        public void Dispose() { }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (error != null) return;
            tex.width = width;
            tex.height = height;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>No projection without a renderer: the point is returned as it is.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }

    public class CanvasRenderer : Component { }

    public class ParticleSystem : Component
    {
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Effect: " + transform.root.name + "/" + name + " plays");
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop is called, even for a clip that does not loop. In
            // Unity it turns false when the clip ends.
            isPlaying = clip != null;
            Debug.Log("Sound: " + clip?.name + " plays" + (loop ? " in a loop" : ""));
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("Sound: " + clip?.name + " stops");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip shot) => Debug.Log("Sound: " + shot?.name);
    }

    /// <summary>Plays one clip of a given length and then sends its one animation event.</summary>
    public class Animation : MonoBehaviour
    {
        public float length;
        public string eventName;
        float played;

        void Update()
        {
            if (played >= length) return;
            played += Time.deltaTime;
            if (played >= length) gameObject.SendMessage(eventName);
        }
    }

    /// <summary>The bridge to a Java plugin class: no Java here, so each call is recorded and printed.</summary>
    public class AndroidJavaObject
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new " + className, args);
        }

        public void Call(string methodName, params object[] args) => Record(className + "." + methodName, args);

        static void Record(string call, object[] args)
        {
            var line = call + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null")) + ")";
            Calls.Add(line);
            Debug.Log("Java: " + line);
        }
    }
}
