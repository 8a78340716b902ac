// Stand-in for Unity's WWW, WWWForm, asset bundles and UnityWebRequest, over real HTTP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>Downloads when it is made (GET, or POST with a form), so it is done at once.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; }
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        internal int responseCode;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = client.Send(request);
                var body = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(body);
                bytes = body.ToArray();
                responseCode = (int)response.StatusCode;
                if (!response.IsSuccessStatusCode) error = responseCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        /// <summary>
        /// version is ignored and nothing is cached, so every call downloads again, unlike Unity,
        /// which keeps the bundle in its cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Decode(bytes, Path.GetFileName(url));
        public AssetBundle assetBundle => AssetBundle.Read(text);
        public void Dispose() { }

        /// <summary>An image's own size, or Unity's 8x8 placeholder where the bytes are no image.</summary>
        internal static Texture2D Decode(byte[] data, string name)
        {
            var info = data.Length > 0 ? StbImageSharp.ImageInfo.FromStream(new MemoryStream(data)) : null;
            return info == null ? new Texture2D(8, 8) { name = "?" } : new Texture2D(info.Value.Width, info.Value.Height) { name = name };
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// An asset bundle in the stand-in's own text form: "object NAME" starts a GameObject, the lines
    /// below it indented by one space for each level name its children (each has a renderer), and
    /// "material NAME R G B A" is a Material of that colour.
    /// </summary>
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();

        internal static AssetBundle Read(string text)
        {
            var bundle = new AssetBundle();
            var levels = new List<GameObject>();
            foreach (var line in text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim() != "" && !l.StartsWith("#")))
            {
                var words = line.Trim().Split(' ');
                int depth = line.Length - line.TrimStart(' ').Length;
                if (depth == 0 && words[0] == "material" && words.Length == 6)
                    bundle.assets.Add(Resources.ReadMaterial(words[1], new[] { "color " + string.Join(" ", words.Skip(2)) }));
                else if (depth == 0 && words[0] == "object")
                {
                    var root = new GameObject(words[1], false);
                    bundle.assets.Add(root);
                    levels = new List<GameObject> { root };
                }
                else if (depth > 0 && depth <= levels.Count)
                {
                    var child = new GameObject(line.Trim(), false);
                    child.AddComponent(new Renderer());
                    child.transform.parent = levels[depth - 1].transform;
                    levels = levels.Take(depth).Append(child).ToList();
                }
                else return null;
            }
            return bundle.assets.Count == 0 ? null : bundle;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) =>
            new AssetBundleRequest { asset = assets.FirstOrDefault(a => a.name == name && type.IsInstanceOfType(a)) };
        /// <summary>
        /// Unload does nothing here; in Unity it frees the bundle and, when the flag is true, the
        /// objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        string url;

        /// <summary>
        /// crc is ignored, unlike Unity, which checks a non-zero CRC against the downloaded bundle.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) => new UnityWebRequest { url = uri };

        /// <summary>
        /// The response is fetched and dropped, and the call returns only after the download ends.
        /// Unity's version returns before the download completes and keeps the result on the
        /// request.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            new WWW(url);
            return new UnityWebRequestAsyncOperation();
        }
    }
}
