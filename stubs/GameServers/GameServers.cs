// Stand-in for the game's own servers under .example (the chapter-image server and the analytics server), not the real ones.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Answers WWW requests to hosts under .example: a GET gets a blank image, a POST is printed and gets an empty success.</summary>
    internal static class GameServers
    {
        public static bool Serves(string InUrl) => new Uri(InUrl).Host.EndsWith(".example");

        public static byte[] Answer(string InUrl, WWWForm InForm)
        {
            if (InForm == null)
            {
                return new Texture2D(Screen.width, Screen.height).EncodeToPNG();
            }
            Debug.Log("Server POST " + InUrl + " {" + string.Join(", ", InForm.fields.Select(f => f.Key + "=" + f.Value)) + "}");
            return new byte[0];
        }
    }
}
