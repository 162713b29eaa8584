// Stand-in for Unity's Android JNI bridge: a stand-in activity, Intent and Uri; any other Java class or method throws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal const string Activity = "com.unity3d.player.UnityPlayerActivity";
        internal string mClassName;
        private readonly Dictionary<string, object> mFields = new Dictionary<string, object>();
        private bool mAdsReady;

        /// <summary>
        /// Only a no-argument android.content.Intent can be built in this stub; any other class, or
        /// any arguments, throws, unlike Unity, which creates the Java object through JNI.
        /// </summary>
        public AndroidJavaObject(string InClassName, params object[] InArgs)
        {
            if (InClassName != "android.content.Intent" || InArgs.Length > 0)
            {
                throw Missing("constructor " + InClassName);
            }
            mClassName = InClassName;
        }

        internal AndroidJavaObject()
        {
        }

        public void Call(string InMethod, params object[] InArgs)
        {
            Invoke(InMethod, InArgs);
        }

        public T Call<T>(string InMethod, params object[] InArgs)
        {
            return (T)Invoke(InMethod, InArgs);
        }

        /// <summary>
        /// Releases nothing in this stub, unlike Unity, where Dispose frees the Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Lists the stored fields, or gives the stored text for a Uri, where Unity would call the
        /// Java object's toString.
        /// </summary>
        public override string ToString()
        {
            List<string> tParts = new List<string>();
            foreach (KeyValuePair<string, object> tField in mFields)
            {
                tParts.Add(tField.Key + "=" + tField.Value);
            }
            return mClassName == "android.net.Uri" ? (string)mFields["uri"] : mClassName + " { " + string.Join(", ", tParts) + " }";
        }

        internal static Exception Missing(string InWhat)
        {
            return new InvalidOperationException("Java stand-in has no " + InWhat);
        }

        /// <summary>
        /// Activity calls get fixed values here, and Intent setters only store their arguments and
        /// return the same object, instead of calling into Java.
        /// </summary>
        private object Invoke(string InMethod, object[] InArgs)
        {
            switch (mClassName + "." + InMethod)
            {
                case Activity + ".InitInterstitial":
                    mAdsReady = true;
                    return null;
                case Activity + ".isInterstitialReady":
                case Activity + ".isRewardedVideoReady":
                    return mAdsReady;
                case Activity + ".showInterstitial":
                    Debug.Log("Stand-in activity: interstitial shown");
                    return null;
                case Activity + ".showRewardVideo":
                    Debug.Log("Stand-in activity: rewarded video shown");
                    EngineHost.Post(() =>
                    {
                        GameObject tTarget = GameObject.Find("ADManager");
                        if (tTarget != null)
                        {
                            tTarget.SendMessage("onWordRewardedVideoAdRewarded", "");
                        }
                    });
                    return null;
                case Activity + ".startActivity":
                    Debug.Log("Stand-in activity: startActivity " + InArgs[0]);
                    return null;
                case Activity + ".getDeviceHeight":
                    return 1280;
                case Activity + ".getDeviceWidth":
                    return 720;
                case Activity + ".getVersion":
                    return "1.0";
                case Activity + ".getPhoneBrand":
                case Activity + ".getPhoneModel":
                    return "Stand-in";
                case Activity + ".getBuildLevel":
                    return 30;
                case Activity + ".getBuildVersion":
                    return "11";
                case Activity + ".getCountry":
                    return "US";
                case "android.content.Intent.setAction":
                    mFields["act"] = InArgs[0];
                    return this;
                case "android.content.Intent.setData":
                    mFields["dat"] = InArgs[0];
                    return this;
                case "android.content.Intent.putExtra":
                    mFields[(string)InArgs[0]] = InArgs[1];
                    return this;
            }
            throw Missing("method " + mClassName + "." + InMethod);
        }

        internal static AndroidJavaObject MakeUri(string InUri)
        {
            AndroidJavaObject tUri = new AndroidJavaObject { mClassName = "android.net.Uri" };
            tUri.mFields["uri"] = InUri;
            return tUri;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string InClassName)
        {
            mClassName = InClassName;
            if (InClassName != "com.unity3d.player.UnityPlayer" && InClassName != "android.content.Intent" && InClassName != "android.net.Uri")
            {
                throw Missing("class " + InClassName);
            }
        }

        public T GetStatic<T>(string InField)
        {
            switch (mClassName + "." + InField)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return (T)(object)new AndroidJavaObject { mClassName = Activity };
                case "android.content.Intent.ACTION_SENDTO":
                    return (T)(object)"android.intent.action.SENDTO";
                case "android.content.Intent.EXTRA_SUBJECT":
                    return (T)(object)"android.intent.extra.SUBJECT";
            }
            throw Missing("field " + mClassName + "." + InField);
        }

        public T CallStatic<T>(string InMethod, params object[] InArgs)
        {
            if (mClassName + "." + InMethod != "android.net.Uri.parse")
            {
                throw Missing("method " + mClassName + "." + InMethod);
            }
            return (T)(object)MakeUri((string)InArgs[0]);
        }
    }
}
