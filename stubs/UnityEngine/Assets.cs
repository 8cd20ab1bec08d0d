// A stand-in for Unity: assets and services (Resources, textures, sprites, materials, sound, camera,
// input, application, log). Nothing is drawn; a sound played prints "sound: <clip name>".
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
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

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            values = new Dictionary<string, float>(source.values);
        }

        public void SetFloat(string property, float value) { values[property] = value; }
        /// <summary>
        /// Unity's property ids come from Shader.PropertyToID, so an id and its name set the same
        /// value; here an id is stored under its own key, apart from the name, and GetFloat by name
        /// does not see it.
        /// </summary>
        public void SetFloat(int id, float value) { values["#" + id] = value; }
        public float GetFloat(string property) { float v; return values.TryGetValue(property, out v) ? v : 0f; }
        public void SetInt(string property, int value) { values[property] = value; }
        public int GetInt(string property) { return (int)GetFloat(property); }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both overloads do nothing in this stub, unlike Unity, which copies the source into dest,
        /// through the material's shader in the second.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>A registered prefab, or a file under Engine.ResourcesFolder: .xml/.txt as TextAsset, .png as Texture2D.</summary>
        public static Object Load(string path)
        {
            Object found;
            if (Engine.assets.TryGetValue(path, out found)) return found;
            lock (loaded)
            {
                if (loaded.TryGetValue(Engine.ResourcesFolder + "/" + path, out found)) return found;
                string file = Path.Combine(Engine.ResourcesFolder, path);
                if (File.Exists(file + ".txt")) found = new TextAsset(File.ReadAllText(file + ".txt"));
                else if (File.Exists(file + ".xml")) found = new TextAsset(File.ReadAllText(file + ".xml"));
                else if (File.Exists(file + ".png")) found = ReadPng(file + ".png");
                else return null;
                found.name = Path.GetFileName(path);
                loaded[Engine.ResourcesFolder + "/" + path] = found;
                return found;
            }
        }

        /// <summary>
        /// The texture gets only the width and height from the PNG header, with no pixel data,
        /// unlike a texture that Unity loads.
        /// </summary>
        static Texture2D ReadPng(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            Func<int, int> be32 = i => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
            return new Texture2D(be32(16), be32(20));
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute && clip != null) Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                // Unity returns the first enabled Camera tagged MainCamera; this stub takes one
                // tagged object and does not check that its camera is enabled.
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public static class Input
    {
        /// <summary>The mouse's screen point, set by the player program.</summary>
        public static Vector3 mousePosition;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera and the rectangle's rotation, scale and pivot are all ignored, and the
            // result is always true, unlike Unity's conversion.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class Application
    {
        internal static bool quitRequested;

        /// <summary>From the environment variable PR_DATA_PATH, else a folder under the home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PR_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program-recycle");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>True once Application.Quit() has been called: the player's loop ends.</summary>
        public static bool isQuitting { get { return quitRequested; } }

        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }
}
