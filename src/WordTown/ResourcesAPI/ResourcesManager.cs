using System.Collections.Generic;
using Framework.Tools;
using UnityEngine;
using UnityEngine.U2D;

namespace WordTown.ResourcesAPI
{
    /// <summary>
    /// Loads resources, prefabs, atlases and asset bundles.
    /// </summary>
    public class ResourcesManager : Singleton<ResourcesManager>
    {
        private readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Resources.Load of InPath.
        /// </summary>
        public T Load<T>(string InPath) where T : Object
        {
            return Resources.Load<T>(InPath);
        }

        /// <summary>
        /// A new instance of the prefab at InPath under InParent; InWorldSpace keeps its world placement.
        /// </summary>
        public GameObject LoadPrefab(string InPath, Transform InParent = null, bool InWorldSpace = false)
        {
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>(InPath));
            if (InParent != null)
            {
                obj.transform.SetParent(InParent, InWorldSpace);
            }
            return obj;
        }

        /// <summary>
        /// The sprite atlas at InPath.
        /// </summary>
        public SpriteAtlas GetSpriteAtlas(string InPath)
        {
            return Resources.Load<SpriteAtlas>(InPath);
        }

        /// <summary>
        /// Asset InAssetName of the bundle file InFile; bundles are loaded once.
        /// </summary>
        public T LoadAssetBundle<T>(string InFile, string InAssetName) where T : Object
        {
            if (!bundles.TryGetValue(InFile, out AssetBundle bundle) || bundle == null)
            {
                bundle = AssetBundle.LoadFromFile(InFile);
                bundles[InFile] = bundle;
            }
            return bundle.LoadAsset<T>(InAssetName);
        }
    }
}
