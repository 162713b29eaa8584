/*
 * Draws a small on-screen panel for changing player data at run time, and keeps it alive across
 * scene loads. Update toggles the panel when a fourth finger touches the screen. While the panel
 * is shown, OnGUI turns three text fields into calls on DataManager.Player: a level sync, a
 * balance credit and adding one prop.
 */
using UnityEngine;

using WordTown.Manager;

using System;

public class GmCommand : MonoBehaviour
{

    private bool isShow;
    private int lastTouchCount;
    /// <summary>
    /// Each field's text persists between frames because OnGUI writes every TextField result back
    /// here. A field whose text int.TryParse rejects makes its button do nothing.
    /// </summary>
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
            // The area is 240 by 200 pixels against the right edge, spanning from 100 pixels above
            // to 100 below the vertical centre.
            GUILayout.BeginArea(new Rect(Screen.width - 240, Screen.height / 2 - 100, 240f, 200f));
            GUILayout.BeginVertical("box");
            GUILayout.BeginHorizontal();
            level = GUILayout.TextField(level, GUILayout.Width(146f));
            GUILayout.Space(10f);
            if (GUILayout.Button("Go", GUILayout.Width(80f)))
            {
                if (int.TryParse(level, out int levelId))
                {
                    DataManager.Player.OnSyncOne(1, levelId);
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            gold = GUILayout.TextField(gold, GUILayout.Width(146f));
            GUILayout.Space(10f);
            if (GUILayout.Button("Add", GUILayout.Width(80f)))
            {
                if (int.TryParse(gold, out int goldCount))
                {
                    DataManager.Player.CreditBalance(goldCount);
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            prop = GUILayout.TextField(prop, GUILayout.Width(146f));
            GUILayout.Space(10f);
            if (GUILayout.Button("Add", GUILayout.Width(80f)))
            {
                if (int.TryParse(prop, out int propId))
                {
                    DataManager.Player.AddProp(propId, 1);
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }

    private void Update()
    {
        // Toggles only on the frame the count rises past three, e.g. from 3 to 4; going from 4 to
        // 5, or holding four fingers down, does nothing.
        if (Input.touchCount > 3 && lastTouchCount <= 3)
        {
            //调出GM面板
            isShow = !isShow;
        }
        lastTouchCount = Input.touchCount;
    }

}
