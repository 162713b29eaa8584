/*
 * Keeps a local cache of image files under the persistent data folder and fills it from the
 * streaming assets folder or a remote base address. The download methods queue source and
 * destination pairs for missing files in a shared circular queue, then start a coroutine that
 * drains it and writes each fetched file to disk. LoadLocalImg shows a cached image at once or, if
 * it is absent, a default from the same folder while a coroutine fetches the real image, saves it
 * and swaps it in.
 */
using System.Collections;
using System.IO;
using ThirdParty;
using UnityEngine;
using UnityEngine.UI;
using WordTown.SceneAdapter;

namespace ThirdParty.ExtraTools
{
    public sealed class NetImage : Framework.Tools.MonoSingleton<NetImage>
    {
        private string localImgPath;

        private string netImgPath;

        private string streamingAssetsPath;

        private readonly object syncObject = new object();

        private readonly string defaultSpriteName = "bg1.jpg";

        private readonly string defaultIconName = "icon1.png";

        /// <summary>
        /// Pending copies not yet fetched; both download methods add to it and DownLoadImage
        /// removes from it.
        /// </summary>
        private CircularQueue<NetImgInfo> netImgInfos;

        protected override void Awake()
        {
            base.Awake();
            localImgPath = Application.persistentDataPath + "/ChapterBackground/";
            streamingAssetsPath = UnityPath.GetStreamingAssetsPath();
            netImgPath = "http://cdn.example/ChapterBg/";
            // Ensures the cache folder exists before any file is written to it.
            if (!Directory.Exists(localImgPath))
            {
                Directory.CreateDirectory(localImgPath);
            }
            lock (syncObject)
            {
                netImgInfos = new CircularQueue<NetImgInfo>(10);
            }
        }

        public void DownloadFromStreamingAssets(params string[] InImgNames)
        {
            lock (syncObject)
            {
                int imgCount = InImgNames.Length;
                for (int i = 0; i < imgCount; i++)
                {
                    string localPath = Path.Combine(localImgPath, InImgNames[i]);
                    // Only names without a cached file are queued, so repeat calls skip images
                    // already on disk.
                    if (!File.Exists(localPath))
                    {
                        netImgInfos.Enqueue(new NetImgInfo(Path.Combine(streamingAssetsPath, InImgNames[i]), localPath));
                    }
                }
                // Starts a drain whenever the queue holds anything, including items left by
                // earlier calls that a running drain has not reached yet.
                if (netImgInfos.Count > 0)
                {
                    StartCoroutine(DownLoadImage());
                }
            }
        }

        public void DownloadFromNet(params string[] InImgNames)
        {
            lock (syncObject)
            {
                int imgCount = InImgNames.Length;
                for (int i = 0; i < imgCount; i++)
                {
                    string localPath = Path.Combine(localImgPath, InImgNames[i]);
                    if (!File.Exists(localPath))
                    {
                        netImgInfos.Enqueue(new NetImgInfo(Path.Combine(netImgPath, InImgNames[i]), localPath));
                    }
                }
                if (netImgInfos.Count > 0)
                {
                    StartCoroutine(DownLoadImage());
                }
            }
        }

        private IEnumerator DownLoadImage()
        {
            lock (syncObject)
            {
                yield return new WaitForEndOfFrame();
                // Items are fetched one request at a time until the queue is empty; a failed fetch
                // is logged and skipped, writing nothing.
                while (netImgInfos.Count > 0)
                {
                    NetImgInfo info = netImgInfos.Dequeue();
                    using (WWW www = new WWW(info.RemotePath))
                    {
                        yield return www;
                        if (string.IsNullOrEmpty(www.error))
                        {
                            File.WriteAllBytes(info.LocalPath, www.bytes);
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("Download image error.\nUrl = " + info.RemotePath + "\nError = " + www.error);
                        }
                    }
                }
            }
        }

        public void LoadLocalImg(Image InImg, string InSpriteName, Vector3 InImgScale, bool InIconOrSprite)
        {
            string imgPath = Path.Combine(localImgPath, InSpriteName);
            if (File.Exists(imgPath))
            {
                // The 2x2 size is only a placeholder, since LoadImage resizes the texture to the
                // decoded image's dimensions.
                Texture2D texture = new Texture2D(2, 2);
                ImageConversion.LoadImage(texture, File.ReadAllBytes(imgPath));
                // The sprite covers the whole texture with its pivot at the bottom-left corner;
                // SetNativeSize then sizes the Image to the texture's pixel size before the
                // caller's scale is applied.
                InImg.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
                InImg.SetNativeSize();
                InImg.transform.localScale = InImgScale;
                BackgroundAdapter adapter = InImg.GetComponent<BackgroundAdapter>();
                // A BackgroundAdapter is optional; when present it runs after the new size is set.
                if (null != adapter)
                {
                    adapter.Adapter();
                }
            }
            else
            {
                // Fallback is the default icon when InIconOrSprite is true, else the default
                // background, read from the same cache folder, so that file must already be there.
                imgPath = Path.Combine(localImgPath, InIconOrSprite ? defaultIconName : defaultSpriteName);
                Texture2D texture = new Texture2D(2, 2);
                ImageConversion.LoadImage(texture, File.ReadAllBytes(imgPath));
                InImg.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
                InImg.SetNativeSize();
                InImg.transform.localScale = InImgScale;
                BackgroundAdapter adapter = InImg.GetComponent<BackgroundAdapter>();
                if (null != adapter)
                {
                    adapter.Adapter();
                }
                // Shows the default at once, then fetches the requested image from the remote base
                // address to replace it.
                StartCoroutine(SyncLoadLocalImg(InImg, InSpriteName));
            }
        }

        private IEnumerator SyncLoadLocalImg(Image InImg, string InSpriteName)
        {
            using (WWW www = new WWW(Path.Combine(netImgPath, InSpriteName)))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // Saves the download to the cache first, so later LoadLocalImg calls find it
                    // locally.
                    File.WriteAllBytes(Path.Combine(localImgPath, InSpriteName), www.bytes);
                    // Unity's null check also covers an Image destroyed while the request was in
                    // flight, in which case only the file is saved; localScale is not touched, so
                    // the scale set earlier stays.
                    if (null != InImg)
                    {
                        Texture2D texture = new Texture2D(2, 2);
                        ImageConversion.LoadImage(texture, www.bytes);
                        InImg.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
                        InImg.SetNativeSize();
                        BackgroundAdapter adapter = InImg.GetComponent<BackgroundAdapter>();
                        if (null != adapter)
                        {
                            adapter.Adapter();
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("Download image error.\nUrl = " + www.url + "\nError = " + www.error);
                }
            }
        }

        /// <summary>
        /// Pairs the place a file is fetched from with the cache path it is written to.
        /// </summary>
        private struct NetImgInfo
        {
            public readonly string RemotePath;

            public readonly string LocalPath;

            public NetImgInfo(string InRemotePath, string InLocalPath)
            {
                RemotePath = InRemotePath;
                LocalPath = InLocalPath;
            }
        }
    }
}
