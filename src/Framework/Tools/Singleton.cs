namespace Framework.Tools
{
    /// <summary>
    /// Plain singleton, made on first use.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        /// <summary>
        /// The one instance.
        /// </summary>
        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }
    }
}
