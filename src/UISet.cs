/*
 * Settings screen that mirrors the audio switches into paired on/off buttons and launches mail,
 * links and the rate popup. It also ties a Facebook button to login, a one-time gold reward and
 * the profile picture. OnWillOpenUI does all setup each time the screen opens. The Facebook
 * picture is cached as FbPic.jpg under the persistent data path, so later opens can skip the
 * fetch. OpenMail is static so other screens, such as the rate popup, can reuse it.
 */
using System;
using System.IO;
using Framework.Audio;
using Framework.Tools;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.UI;
using WordTown;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;

public class UISet : UiBase
{
    private const string EMAIL_ADDRESS = "mailto:support@mail.example";
    public GameObject musicOnButton;
    public GameObject musicOffButton;
    public GameObject soundOnButton;
    public GameObject soundOffButton;
    public GameObject noticeOnButton;
    public GameObject noticeOffButton;




    protected override void OnInitUI()
    {

    }

    protected override void OnWillOpenUI()
    {
        // Both lookups use child paths, so renaming these objects in the prefab breaks this
        // screen.
        var fbBtn = transform.Find("Panel/Middle/FaceBook").GetComponent<Button>();
        var fbImg = transform.Find("Panel/Middle/FaceBook/Icon").GetComponent<Image>();
        var path = Application.persistentDataPath + "/FbPic.jpg";
        // "IsFbReward" defaults to true and is cleared only after the login reward is granted, so
        // false means the player has already connected.
        if (!DataManager.Instance.GetBool("IsFbReward",true))
        {
            if (File.Exists(path))
            {
                // LoadImage replaces the 128x128 placeholder size with the size of the decoded
                // image.
                var texture = new Texture2D(128, 128);
                texture.LoadImage(File.ReadAllBytes(path));
                fbImg.sprite = Sprite.Create(texture, new Rect(0, 0, 128, 128), Vector2.zero);
                // Disabling the Button component leaves the icon visible but makes it unclickable.
                fbBtn.enabled = false;
            }
            else
                FbManager.Instance.GetFbPicture(128, 128, (InTexture)=>
                {
                    fbImg.sprite = Sprite.Create(InTexture, new Rect(0, 0, 128, 128), Vector2.zero);
                    File.WriteAllBytes(Application.persistentDataPath + "/FbPic.jpg", InTexture.EncodeToPNG());
                    fbBtn.enabled = false;
                });
        }
        else
            fbBtn.onClick.AddListener(() =>
        {
            FbManager.Instance.Login(InFbToken =>
            {
                // A null or empty token counts as a failed login, so neither the reward nor the
                // picture is fetched.
                if (string.IsNullOrEmpty(InFbToken))
                {
                    ThirdParty.Debug.Log.Info("[Login]    Connect facebook failed.");
                    return;
                }
                // The flag is checked again inside the callback and cleared right after the grant,
                // so repeated logins give the 300 gold only once.
                if(DataManager.Instance.GetBool("IsFbReward", true))
                {
                    ((UiGameReward)MonoSingleton<UiController>.Instance.OpenUI("GameReward")).Init(ConfigData.GOLD_ID, 300);
                    DataManager.Instance.SetBool("IsFbReward", false);
                }
                FbManager.Instance.GetFbPicture(128, 128, (InTexture) =>
                {
                    fbImg.sprite = Sprite.Create(InTexture, new Rect(0, 0, 128, 128), Vector2.zero);
                    File.WriteAllBytes(Application.persistentDataPath + "/FbPic.jpg", InTexture.EncodeToPNG());
                    fbBtn.enabled = false;
                });
            });
        });

        SetMusicSwitchState(MonoSingleton<AudioManager>.Instance.MusicSwitch);
        SetSoundSwitchState(MonoSingleton<AudioManager>.Instance.SoundSwitch);

        // Notices always show as off when the screen opens, whatever was picked before.
        SetNoticeSwitchState(false);
    }

    protected override void OnUiOpened()
    {
    }

    protected override void OnUiClosed()
    {
    }


    /// <summary>
    /// 设置音乐开关状态
    /// </summary>
    /// <param name="pOpen">Open.</param>
    private void SetMusicSwitchState(bool pOpen)
    {
        musicOnButton.SetActive(pOpen);
        musicOffButton.SetActive(!pOpen);

    }

    /// <summary>
    /// 设置音效开关状态
    /// </summary>
    /// <param name="pOpen">Open.</param>
    private void SetSoundSwitchState(bool pOpen)
    {
        soundOnButton.SetActive(pOpen);
        soundOffButton.SetActive(!pOpen);

    }

    /// <summary>
    /// 设置通知开关状态
    /// </summary>
    /// <param name="pOpen">Open.</param>
    private void SetNoticeSwitchState(bool pOpen)
    {
        noticeOnButton.SetActive(pOpen);
        noticeOffButton.SetActive(!pOpen);
    }

    public void OnClickRate()
    {
        MonoSingleton<UiController>.Instance.OpenUI("Rate");
    }

    public void OnClickTalkToUs()
    {
        OpenMail();
    }

	/// <summary>
	/// Builds an ACTION_SENDTO intent with the mailto URI and a subject that carries
	/// Application.version, then starts it from Unity's current activity. It relies on Android Java
	/// interop, so it only works on Android.
	/// </summary>
	public static void OpenMail() {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SENDTO"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", EMAIL_ADDRESS);
        intentObject.Call<AndroidJavaObject>("setData", uriObject);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Word Popy_Andorid_" + Application.version);
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
	}

    public void OnClickFacebook()
    {
    }

    public void SwitchMusic(bool pOpen)
    {
        // The AudioManager setting is written first, and the buttons only mirror it.
        MonoSingleton<AudioManager>.Instance.MusicSwitch = pOpen;
        SetMusicSwitchState(pOpen);
    }

    public void SwitchSound(bool pOpen)
    {
        MonoSingleton<AudioManager>.Instance.SoundSwitch = pOpen;
        SetSoundSwitchState(pOpen);
    }

    public void SwitchNotice(bool pOpen)
    {
        // Only the buttons change; no setting is stored.
        SetNoticeSwitchState(pOpen);

    }

    public void OnPrivacyPolicyBtnClicked()
    {
        Application.OpenURL("https://legal.example/privacy-policy");
    }

    public void OnTermsOfServiceBtnClicked()
    {
        Application.OpenURL("https://legal.example/terms-of-service");
    }

    public void OnCloseBtnClicked()
    {
        MonoSingleton<UiController>.Instance.CloseUI("Set", true);
    }
}
