/*
 * Runs a repeating timed reward: after a 120-second wait it shows one randomly picked reward
 * button under a randomly picked anchor, keeps it for 15 seconds with a pop-in and shake
 * animation, then hides it and starts the wait again. The cycle runs OnEnable → HideReward →
 * ShowRewardTask → ShowReward → HideRewardTask → HideReward. Clicking the button ends the cycle
 * early and flies gold from its position.
 */
using DG.Tweening;
using Framework.Tools;
using System;
using System.Collections;
using ThirdParty.Debug;
using UnityEngine;
using WordTown.UIController;

public class UITimeReward : MonoBehaviour
{
    private const int REWARD_INTERVAL_SECONDS = 120;
    private const int SHOW_REWARD_DURATION_SECONDS = 15;
    private const int GOLD_REWARD_COUNT = 1;

    public Transform[] rewardPoints;
    public Transform[] rewardButtons;

    private DateTime mShowRewardTime;
    private Transform mCurrentShowButton;

    private void OnEnable()
    {
        // With no anchors the cycle never starts, since ShowReward picks its parent from this
        // array.
        if (0 == rewardPoints.Length)
        {
            Log.Error("No reward points");
            return;
        }
        HideReward();
    }

    private void HideReward()
    {
        for (int i = 0; i < rewardButtons.Length; i++)
        {
            rewardButtons[i].gameObject.SetActive(false);
        }
        // Stopping all coroutines first cancels a pending HideRewardTask, e.g. after a click, so
        // only one timer chain runs at a time.
        StopAllCoroutines();
        mShowRewardTime = DateTime.Now.AddSeconds(REWARD_INTERVAL_SECONDS);
        StartCoroutine(ShowRewardTask());
    }

    private IEnumerator ShowRewardTask()
    {
        while (DateTime.Now < mShowRewardTime)
        {
            // Polling every 5 seconds lets the button appear up to about 5 seconds after the
            // 120-second mark.
            yield return new WaitForSeconds(5);
        }
        ShowReward();
    }

    private void ShowReward()
    {
        int rewardButtonIndex = UnityEngine.Random.Range(0, rewardButtons.Length);
        mCurrentShowButton = rewardButtons[rewardButtonIndex];
        mCurrentShowButton.gameObject.SetActive(true);
        int rewardPointIndex = UnityEngine.Random.Range(0, rewardPoints.Length);
        // Passing false keeps the button's local offset, so it sits at the same spot relative to
        // whichever anchor was picked.
        mCurrentShowButton.SetParent(rewardPoints[rewardPointIndex], false);
        // Starts from zero scale so the button grows to 1.4 over 0.5 s and then settles to 1 over
        // 0.2 s before shaking.
        mCurrentShowButton.localScale = Vector3.zero;
        mCurrentShowButton.DOScale(1.4f, 0.5f).OnComplete(delegate
        {
            mCurrentShowButton.DOScale(1f, 0.2f).OnComplete(delegate
            {
                mCurrentShowButton.DOShakePosition(SHOW_REWARD_DURATION_SECONDS, new Vector3(0f, 15f, 0f), 1, 0f, snapping: false, fadeOut: false);
            });
        });
        StartCoroutine(HideRewardTask());
    }

    private IEnumerator HideRewardTask()
    {
        yield return new WaitForSeconds(SHOW_REWARD_DURATION_SECONDS);
        HideReward();
    }

    public void OnClickRewardButton()
    {
        HideReward();
        // mCurrentShowButton is still set after HideReward, so its position can be read here.
        UiController.Instance.FlyGold(mCurrentShowButton.position, GOLD_REWARD_COUNT);
    }
}
