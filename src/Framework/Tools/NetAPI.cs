/*
 * Sends a form POST through Unity's WWW request and reports back by callback: PostForm runs
 * PostWWWForm as a coroutine on the singleton, which waits for the request, then passes the body
 * text and response headers to the success callback or the error text to the error callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tools
{
    public class NetAPI : MonoSingleton<NetAPI>
    {
        public void PostForm(string InUrl, WWWForm InFormData, UnityAction<string, Dictionary<string, string>> InResponseAction, UnityAction<string> InErrorAction)
        {
            StartCoroutine(PostWWWForm(InUrl, InFormData, InResponseAction, InErrorAction));
        }

        public IEnumerator PostWWWForm(string InUrl, WWWForm InFormData, UnityAction<string, Dictionary<string, string>> InResponseAction, UnityAction<string> InErrorAction)
        {
            using (WWW www = new WWW(InUrl, InFormData))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    InResponseAction?.Invoke(www.text, www.responseHeaders);
                }
                else
                {
                    InErrorAction?.Invoke(www.error);
                }
            }
        }
    }
}
