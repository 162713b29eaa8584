namespace ThirdParty
{
    /// <summary>
    /// Engine paths.
    /// </summary>
    public static class UnityPath
    {
        /// <summary>
        /// The StreamingAssets folder.
        /// </summary>
        public static string GetStreamingAssetsPath()
        {
            return UnityEngine.Application.streamingAssetsPath;
        }
    }
}
