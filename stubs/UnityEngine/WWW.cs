// Stand-in for the Unity engine's WWW download and AssetBundle: reads file:// URLs from disk and
// http:// ones over HTTP. A bundle's main asset is a GameObject, outside the scene, named after the
// URL's file name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        internal static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        static readonly HttpClient http = new HttpClient();
        readonly string mUrl;
        readonly byte[] mBytes;
        AssetBundle mBundle;

        public WWW(string url) : this(url, Read(url))
        {
        }

        WWW(string url, byte[] bytes)
        {
            mUrl = url;
            mBytes = bytes;
        }

        public AssetBundle assetBundle
        {
            get { return mBundle ?? (mBundle = new AssetBundle { mainAsset = new GameObject(FileName(), false) }); }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return AudioClip.FromWav(FileName(), mBytes);
        }

        /// <summary>Reuses what was read before for the same URL and version.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = version + " " + url;
            if (!cache.TryGetValue(key, out byte[] bytes))
            {
                cache[key] = bytes = Read(url);
            }
            return new WWW(url, bytes);
        }

        static byte[] Read(string url)
        {
            var uri = new Uri(url);
            return uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : http.GetByteArrayAsync(uri).Result;
        }

        string FileName()
        {
            return Path.GetFileNameWithoutExtension(new Uri(mUrl).AbsolutePath);
        }
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get; internal set; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            mainAsset = null;
        }
    }
}
