using UnityEngine;

namespace Framework.Tools
{
    /// <summary>
    /// Component singleton: the existing one, else a new GameObject named after T kept across scenes.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary>
        /// The one instance; a destroyed one is replaced.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(obj);
                        instance = obj.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// True while an instance exists and is not destroyed.
        /// </summary>
        public static bool IsInstanceUseful
        {
            get { return instance != null; }
        }

        /// <summary>
        /// Registers this as the instance when none is alive.
        /// </summary>
        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
        }
    }
}
