// Stand-in for the Facebook service front (no network: analytics print, Login gives a stand-in token).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ThirdParty.FbAPI
{
    public class FbManager
    {
        public static FbManager Instance { get; } = new FbManager();

        public void LogAppEvent(string InEvent, float? InValueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook LogAppEvent " + InEvent + (InValueToSum == null ? "" : " " + InValueToSum) + Format(parameters));
        }

        public void LogPurchase(float InAmount, string InCurrency, Dictionary<string, object> InParameters)
        {
            Debug.Log("Facebook LogPurchase " + InAmount + " " + InCurrency + Format(InParameters));
        }

        public void Rated(int InStars)
        {
            Debug.Log("Facebook Rated " + InStars);
        }

        public void OnCompleteTutorial(int InStep, string InDescription)
        {
            Debug.Log("Facebook OnCompleteTutorial " + InStep + " " + InDescription);
        }

        public void SpentCredits(int InCredits, int InContentId)
        {
            Debug.Log("Facebook SpentCredits " + InCredits + " " + InContentId);
        }

        /// <summary>
        /// Answers a stand-in token on the next frame.
        /// </summary>
        public void Login(Action<string> InCallback)
        {
            EngineHost.Post(() => InCallback("stand-in-token"));
        }

        /// <summary>
        /// Answers a blank InWidth x InHeight texture on the next frame.
        /// </summary>
        public void GetFbPicture(int InWidth, int InHeight, Action<Texture2D> InCallback)
        {
            EngineHost.Post(() => InCallback(new Texture2D(InWidth, InHeight)));
        }

        private static string Format(Dictionary<string, object> InParameters)
        {
            if (InParameters == null)
            {
                return "";
            }
            List<string> tParts = new List<string>();
            foreach (KeyValuePair<string, object> tPair in InParameters)
            {
                tParts.Add(tPair.Key + "=" + tPair.Value);
            }
            return " {" + string.Join(", ", tParts) + "}";
        }
    }
}
