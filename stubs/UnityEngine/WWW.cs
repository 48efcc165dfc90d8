// Stand-in for UnityEngine's WWW, WWWForm and AssetBundle: file:// and loopback http:// for real, the Graph API by the Facebook stand-in; bundles are placeholder files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

namespace UnityEngine
{
    public class WWWForm
    {
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string>(); }
        }
    }

    /// <summary>The request runs to its end in the constructor; isDone (and progress 1) come on the next
    /// frame, as a download takes at least one. Only file URLs and loopback hosts are fetched, and graph.facebook.com
    /// is answered by the Facebook stand-in: any other host answers with an error, as with no network.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private AssetBundle mAssetBundle;
        private bool mBundleRead;
        private readonly int mFrame = Time.frameCount;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    bytes = File.ReadAllBytes(Placeholder(new Uri(url).LocalPath));
                }
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    Fetch(new Uri(url), postData, headers);
                }
                else
                {
                    error = "<url> malformed";
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            bytes ??= new byte[0];
        }

        /// <summary>A placeholder bundle is the same on every platform: a streaming-assets bundle named with the
        /// Android_, IOS_ or WebGL_ prefix reads the Web_ placeholder of that name.</summary>
        private static string Placeholder(string path)
        {
            return path.StartsWith(Application.streamingAssetsPath) && !File.Exists(path)
                ? Path.Combine(Application.streamingAssetsPath, Regex.Replace(Path.GetFileName(path), "^(Android|IOS|WebGL)_", "Web_"))
                : path;
        }

        private void Fetch(Uri uri, byte[] postData, Dictionary<string, string> headers)
        {
            if (uri.Host == "graph.facebook.com")
            {
                bytes = Encoding.UTF8.GetBytes(FacebookSignIn.Graph(uri, out string graphError));
                error = graphError;
                return;
            }
            if (!uri.IsLoopback)
            {
                error = "Cannot connect to destination host";
                return;
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
            }
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    request.Content ??= new ByteArrayContent(new byte[0]);
                    request.Content.Headers.Remove(header.Key);
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            using (var response = client.Send(request))
            {
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
        }

        public string url { get; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public bool isDone
        {
            get { return Time.frameCount > mFrame; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public Texture2D texture
        {
            get { return error == null ? new Texture2D(bytes) : null; }
        }

        /// <summary>The bundle a placeholder file describes, or null when the content is not one.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!mBundleRead)
                {
                    mBundleRead = true;
                    mAssetBundle = error == null ? AssetBundle.Read(text) : null;
                }
                return mAssetBundle;
            }
        }

        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }

    /// <summary>A placeholder bundle file is JSON: {"atlases": ["Level1Bg", ...]}. Its main asset is a GameObject
    /// carrying the game's AssetBundleInfo (ResourcesName = the atlas names); each atlas is a GameObject of that
    /// name carrying a blank UIAtlas.</summary>
    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        public Object mainAsset { get; private set; }

        internal static AssetBundle Read(string content)
        {
            JsonData data;
            try
            {
                data = JsonMapper.ToObject(content);
            }
            catch (Exception)
            {
                return null;
            }
            if (!data.IsObject || !((IDictionary)data).Contains("atlases"))
            {
                return null;
            }
            var names = new List<string>();
            foreach (JsonData name in data["atlases"])
            {
                names.Add((string)name);
            }
            var bundle = new AssetBundle();
            var main = new GameObject("AssetBundleInfo", true);
            var info = main.AddComponent(Type.GetType("AssetBundleInfo", true));
            info.GetType().GetField("ResourcesName").SetValue(info, names.ToArray());
            bundle.mainAsset = main;
            bundle.assets.Add(main);
            foreach (var name in names)
            {
                var atlas = new GameObject(name, true);
                atlas.AddComponent(Type.GetType("UIAtlas", true));
                bundle.assets.Add(atlas);
            }
            return bundle;
        }

        public Object[] LoadAllAssets()
        {
            return assets.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (var asset in assets)
                {
                    asset.destroyed = true;
                }
            }
            destroyed = true;
        }
    }
}
