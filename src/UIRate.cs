/*
 * Drives a star-rating popup. Opening it lights every star, tapping a star sets the rating, and
 * the rate button sends high ratings to a store panel and the rest to a support mail. Both exits
 * run through CloseUIRate, which reports the rating before closing the "Rate" UI.
 */
using Framework.Tools;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.UI;
using WordTown.UIController;

public class UIRate : UiBase
{
    private const string PACKAGE_NAME = "com.welrifen.wordpopy";

    public GameObject ratePanel;
    public GameObject[] starsLight;
    public GameObject gotoStorePanel;

    /// <summary>
    /// Holds the rating from 1 to starsLight.Length; only OnClickRateStar sets it.
    /// </summary>
    private int mRate;


    protected override void OnInitUI()
    {

    }

    protected override void OnWillOpenUI()
    {
        ratePanel.SetActive(true);
        gotoStorePanel.SetActive(false);
        // Preselects the highest rating.
        OnClickRateStar(starsLight.Length - 1);
    }

    protected override void OnUiOpened()
    {
    }

    protected override void OnUiClosed()
    {
    }


    public void OnClickRateStar(int pStarIndex)
    {
        // For example, index 2 gives mRate 3 and lights stars 0, 1 and 2.
        mRate = pStarIndex + 1;
        for (int i = 0; i < starsLight.Length; i++)
        {
            starsLight[i].SetActive(i <= pStarIndex);
        }
    }

    public void OnClickRateButton()
    {
        ratePanel.SetActive(false);
        // With five stars, ratings 4 and 5 open the store panel, and ratings 1 to 3 close the
        // popup and open mail.
        if (mRate >= starsLight.Length - 1)
        {
            gotoStorePanel.SetActive(true);
        }
        else
        {
            CloseUIRate();
            UISet.OpenMail();
        }
    }

    public void CloseUIRate()
    {
        FbManager.Instance.Rated(mRate);
        MonoSingleton<UiController>.Instance.CloseUI("Rate", true);
    }

    public void OnClickGotoRateButton()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.welrifen.wordpopy");
        MonoSingleton<ADManager>.Instance.ignoreAdOnce = true;
        CloseUIRate();
    }
}
