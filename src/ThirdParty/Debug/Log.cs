namespace ThirdParty.Debug
{
    /// <summary>
    /// Game log, written to the engine's console.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Logs a message.
        /// </summary>
        public static void Info(object InMessage)
        {
            UnityEngine.Debug.Log(InMessage);
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        public static void Error(object InMessage)
        {
            UnityEngine.Debug.LogError(InMessage);
        }
    }
}
