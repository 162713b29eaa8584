using UnityEngine;

using WordTown.Manager;

using System;

public class GmCommand : MonoBehaviour
{

    private bool isShow;
    private string level = "40000", gold = "100", prop = "10000";
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnGUI()
    {
        if (isShow)
        {
            ///设置属性值
            GUI.skin.textField.fontSize = 32;
            GUI.skin.button.fontSize = 32;
            GUILayout.BeginArea(new Rect(Screen.width - 240, Screen.height / 2 - 100, 240f, 200f));
            GUILayout.BeginVertical("box");
            GUILayout.BeginHorizontal();
            level = GUILayout.TextField(level, GUILayout.Width(146f));
            GUILayout.Space(10f);
            if (GUILayout.Button("Go", GUILayout.Width(80f)))
            {
                if (!string.IsNullOrEmpty(level))
                {
                    DataManager.Player.OnSyncOne(1, Convert.ToInt32(level));
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            gold = GUILayout.TextField(gold, GUILayout.Width(146f));
            GUILayout.Space(10f);
            if (GUILayout.Button("Add", GUILayout.Width(80f)))
            {
                if (!string.IsNullOrEmpty(gold))
                {
                    DataManager.Player.CreditBalance(Convert.ToInt32(gold));
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            prop = GUILayout.TextField(prop, GUILayout.Width(146f));
            GUILayout.Space(10f);
            if (GUILayout.Button("Add", GUILayout.Width(80f)))
            {
                if (!string.IsNullOrEmpty(prop))
                {
                    DataManager.Player.AddProp(Convert.ToInt32(prop), 1);
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }

    private void Update()
    {
        if (Input.touchCount > 3)
        {
            //调出GM面板
            isShow = !isShow;
        }
    }

}
