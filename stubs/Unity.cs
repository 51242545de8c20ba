// Stand-in for the rest of the Unity engine that the scripts call, not Unity itself: vectors,
// Time, Input, Screen, Random, Debug, Application, PlayerPrefs, Camera, audio, UI components,
// textures, 2D physics types, SceneManager, Social, AndroidJavaClass/Object and WWW/WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // As in Unity: z degrees around z, then x around x, then y around y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float s = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s every frame, whereas Unity measures the real time since the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public enum KeyCode { None, Escape }

    /// <summary>The host sets the mouse and key state before a frame; it lasts that frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static KeyCode key;
        /// <summary>
        /// Only the left button (0) is tracked here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKey(KeyCode k) => k != KeyCode.None && key == k;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 480 by 800 screen, whereas Unity reports the real window or display size.
        /// </summary>
        public static int width => 480;
        public static int height => 800;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Settable and Android by default, unlike Unity's read-only property that reports the
        /// running platform.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>The folder named by the setting UNITY_PERSISTENT_DATA_PATH, else "persistent" beside the program.</summary>
        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent")).FullName;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quit = true;
        }
    }

    /// <summary>Kept in memory and written to PlayerPrefs.json under persistentDataPath by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> P => prefs ??= !File.Exists(FilePath) ? new Dictionary<string, object>() :
            JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                .ToDictionary(e => e.Key, e => e.Value.ValueKind == JsonValueKind.Number ? (object)e.Value.GetInt32() : e.Value.GetString());

        public static bool HasKey(string key) => P.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => P.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => P.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => P[key] = value;
        public static void SetString(string key, string value) => P[key] = value;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(P));
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Nothing plays: the clip's name is only logged, and only while the source is enabled and
        /// the listener is neither paused nor at zero volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && !AudioListener.pause && AudioListener.volume > 0) Debug.Log("Sound " + clip?.name + " from " + gameObject.name);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        // The stand-in screen is blank, and so are the texture's pixels.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>Takes the size from PNG bytes; anything else leaves the texture as it is.</summary>
        internal bool LoadImage(byte[] data)
        {
            // JPEG data, which Unity also decodes, makes this return false; only the PNG header is
            // read, and the pixels are not.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        /// <summary>A real PNG of the texture's size, black RGB pixels.</summary>
        public byte[] EncodeToPNG()
        {
            var z = new MemoryStream();
            using (var d = new ZLibStream(z, CompressionLevel.Optimal, true)) d.Write(new byte[(width * 3 + 1) * height]);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            s.Write(BigEndian(data.Length));
            s.Write(body);
            s.Write(BigEndian((int)~crc));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        public readonly Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public static class Social
    {
        /// <summary>
        /// A new LocalUser is made on each call, but its signed-in flag is static, so a sign-in
        /// carries over to later calls, as it would with Unity's single local user.
        /// </summary>
        public static SocialPlatforms.LocalUser localUser => new SocialPlatforms.LocalUser();

        /// <summary>
        /// Nothing is sent, and the callback always gets true, whereas a real platform may report
        /// failure.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: ReportScore " + score + " to " + board);
            callback(true);
        }
    }

    /// <summary>The few Java classes the share code uses: Intent, Uri.fromFile, File.exists and the
    /// activity, whose startActivity logs the intent.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] args;
        readonly List<string> state = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }

        /// <summary>
        /// Java is not called. "exists" checks the first constructor argument's path on disk. Any
        /// other method records its arguments joined by "=" (putExtra(name, value) gives
        /// "name=value") and returns this object, so T must be AndroidJavaObject.
        /// </summary>
        public T Call<T>(string method, params object[] a)
        {
            if (method == "exists") return (T)(object)File.Exists((string)args[0]);
            state.Add(string.Join("=", a));
            return (T)(object)this;
        }

        /// <summary>
        /// Only logs the class, the method and the first argument, so at least one argument must be
        /// passed.
        /// </summary>
        public void Call(string method, params object[] a) => Debug.Log(className + "." + method + " " + a[0]);

        /// <summary>
        /// Builds constant values from the field name instead of reading Java: ACTION_SEND gives
        /// android.intent.action.SEND and EXTRA_STREAM gives android.intent.extra.STREAM;
        /// currentActivity is a new logging object.
        /// </summary>
        public T GetStatic<T>(string field) => (T)(field == "currentActivity" ? new AndroidJavaObject("UnityPlayerActivity")
            : (object)((field.StartsWith("ACTION_") ? "android.intent.action." : "android.intent.extra.") + field.Substring(field.IndexOf('_') + 1)));

        public T CallStatic<T>(string method, params object[] a) => (T)(object)new AndroidJavaObject("android.net.Uri", "file://" + a[0]);

        public override string ToString() => className == "android.content.Intent" ? "Intent {" + string.Join("; ", state) + "}" : string.Join(",", args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    /// <summary>Reads a file path from disk, or does the http(s) request for real before the constructor
    /// returns. The setting WWW_SERVER (a base address) sends every http(s) request there instead, with
    /// its path and query kept.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly byte[] bytes = new byte[0];
        public readonly string error;
        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (!url.StartsWith("http")) { bytes = File.ReadAllBytes(url.Replace("file://", "")); return; }
                string server = Environment.GetEnvironmentVariable("WWW_SERVER");
                if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                    if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    else if (request.Content != null) { request.Content.Headers.Remove(h.Key); request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                HttpResponseMessage response = http.Send(request);
                var body = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(body);
                bytes = body.ToArray();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As in Unity, the scene loads at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILeaderboard { }

    /// <summary>The local platform's user: signing in always succeeds.</summary>
    public class LocalUser
    {
        static bool signedIn;
        public bool authenticated => signedIn;

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("Social: local user signed in");
            callback(true);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Sprite sprite; public Color color = new Color(1, 1, 1); }
    public class RawImage : Behaviour { public Texture texture; }
    public class Button : Behaviour { }
}

// Namespaces the scripts only import.
namespace UnityEngine.Networking { internal static class Imported { } }
namespace UnityEngine.Analytics { internal static class Imported { } }
namespace UnityEngine.Purchasing.Security { internal static class Imported { } }
