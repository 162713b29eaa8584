/*
 * Tests the game screens by driving them the way a player does. Each test starts the game scene at
 * a chosen level and taps, swipes or calls UI methods by hierarchy path. It then checks which
 * objects opened or closed, the balance, prop counts and the captured log. StartGame writes the
 * level into the player row and restarts on the same save, so the scene rebuilds at that level.
 * ClaimReward works out which prop a slot machine result should pay from the reward text shown,
 * then checks that exactly that amount arrived.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Framework.Audio;
using Framework.Tools;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;
using Xunit;

namespace Game.Tests
{
    /// <summary>Slot machine, guides, scenes and main bar, settings, rate and time reward (jobs 10-12, 16-18).</summary>
    public class ScreenTests : GameTest
    {
        private const string Slot = "UiController/BottomLayer/UiSlotMachine(Clone)";
        private const string Set = "UiController/MiddleLayer/UISet(Clone)";
        private const string Cell = "GameSceneController/Board/Cell(Clone)";

        /// <summary>
        /// Levels above 1 need a second Start, because the level is only read when the scene is
        /// created.
        /// </summary>
        private void StartGame(int InLevel = 1)
        {
            Start("GameSceneController", "UITimeReward", "GmCommand");
            if (InLevel > 1)
            {
                // Player index 1 holds the level as 40000 + level - 1, so level 5 is stored as
                // 40004; CloseDb keeps the change in the save that the next Start opens.
                DataManager.Player.OnSyncOne(1, 40000 + InLevel - 1);
                DataManager.Instance.CloseDb();
                Start("GameSceneController", "UITimeReward", "GmCommand");
            }
        }

        /// <summary>
        /// A path counts as open only while its object exists in the scene.
        /// </summary>
        private static bool IsOpen(string InPath) => null != EngineHost.Find(InPath);

        private static int Count(int InId) => DataManager.Player.GetPropCount(InId);

        /// <summary>Claims the shown reward with InButton and checks the player got exactly it.</summary>
        private void ClaimReward(string InButton)
        {
            // The reward text has the form <size=32>amount</size><size=28>name</size>, for example
            // amount 50 and name Gold.
            var m = Regex.Match(Get<Text>(Slot + "/Reward").text, @"<size=32>(\d+)</size><size=28>(.+)</size>");
            // Slot Machine, Hint and Shuffle map to 10001, 10002 and 10003; any other name gives
            // -1 + 10001 = 10000, which is redirected to the gold row 10010, so +50 Gold expects
            // the balance to rise by 50.
            var id = new[] { "Slot Machine", "Hint", "Shuffle" }.ToList().IndexOf(m.Groups[2].Value) + 10001;
            id = id == 10000 ? 10010 : id;
            var before = Count(id);
            Run("tap " + Slot + "/" + InButton, "wait 2");
            Assert.Equal(before + int.Parse(m.Groups[1].Value), Count(id));
            Assert.False(IsOpen(Slot));
        }

        [Fact]
        public void SlotMachineSpinsByPropGoldOrAdAndPaysTheShownReward()
        {
            StartGame(5);
            DataManager.Player.AddProp(10001, 1);
            // Receive is tapped before the spin and must neither claim nor close the machine, or
            // ClaimReward could not read the reward; the spin then uses up the single 10001 prop.
            Run("tap GameSceneController/GameUI/UiGame/Prop/10001", "wait 1", "tap " + Slot + "/Receive", "tap " + Slot + "/Spin", "wait 1");
            Assert.Equal(0, Count(10001));
            ClaimReward("Receive");

            DataManager.Player.UseProp(10001, Count(10001));
            // Credits whatever difference makes the balance exactly 100, the price the gold spin
            // is expected to take.
            DataManager.Player.CreditBalance(100 - DataManager.Player.GetBalance());
            Run("tap GameSceneController/GameUI/UiGame/Prop/10001", "wait 1");
            // With no prop left, the Spin button is hidden and only the buy options remain.
            Assert.False(Find(Slot + "/Spin").activeSelf);
            Run("tap " + Slot + "/Buy/Spin", "wait 1");
            Assert.Equal(0, DataManager.Player.GetBalance());
            // Close also pays the shown reward, not only Receive.
            ClaimReward("Close");

            DataManager.Player.UseProp(10001, Count(10001));
            Run("tap GameSceneController/GameUI/UiGame/Prop/10001", "wait 1", "tap " + Slot + "/Buy/Free", "wait 1");
            // The free spin goes through a rewarded ad, which is recorded in the log under this
            // key.
            Assert.Contains("ad_solt_complete_time", Log);
            ClaimReward("Receive");
        }

        [Fact]
        public void SlotMachineRewardsFollowTheConfiguredWeights()
        {
            StartGame(5);
            var expected = new[] { ("+1Hint", 60), ("+1Shuffle", 60), ("+1Slot Machine", 20), ("+50Gold", 40), ("+100Gold", 20) };
            var won = expected.ToDictionary(e => e.Item1, e => 0);
            for (int i = 0; i < 200; i++)
            {
                // Each spin is a free ad spin; the reward text with its size tags removed, such as
                // "+50Gold", must match a key exactly, or the increment throws.
                Run("tap GameSceneController/GameUI/UiGame/Prop/10001", "wait 0.6", "tap " + Slot + "/Buy/Free", "wait 0.3");
                won[Regex.Replace(Get<Text>(Slot + "/Reward").text, "<[^>]*>", "")]++;
                // The machine is closed and the frames waited out, so the next prop tap opens it
                // fresh.
                UiController.Instance.CloseUI("SlotMachine");
                Run("wait 0.6");
            }
            // 200 spins of the first band's 30/30/10/20/10: each count within four standard deviations.
            Assert.All(expected, e => Assert.InRange(won[e.Item1], e.Item2 - 28, e.Item2 + 28));
        }

        [Fact]
        public void BuySlotMachineDialogDebitsOrWatchesAdBeforeOpeningSlotMachine()
        {
            StartGame(5);
            const string dialog = "UiController/MiddleLayer/UiBuySlotMachine(Clone)/Background/";
            Func<UiBuySlotMachine> open = () => (UiBuySlotMachine)UiController.Instance.OpenUI("BuySlotMachine");
            // With an empty balance the 100-gold buy fails: the slot machine stays closed and the
            // common guide opens instead.
            open().Init(100);
            Run("wait 1", "tap " + dialog + "Buy", "wait 1");
            Assert.False(IsOpen(Slot));
            Assert.True(IsOpen("UiController/TopLayer/UiGuideCommon(Clone)"));
            // 150 covers the 100 price, leaving 50, and the slot machine opens.
            DataManager.Player.CreditBalance(150);
            open().Init(100);
            Run("wait 1", "tap " + dialog + "Buy", "wait 1");
            Assert.Equal(50, DataManager.Player.GetBalance());
            Assert.True(IsOpen(Slot));
            Run("tap " + Slot + "/Close", "wait 1");
            open().Init(100);
            // The Free button watches an ad and opens the machine without touching the 50 gold.
            Run("wait 1", "tap " + dialog + "Free", "wait 1");
            Assert.Contains("ad_solt_complete_time", Log);
            Assert.True(IsOpen(Slot));
            Assert.Equal(50, DataManager.Player.GetBalance());
        }

        [Fact]
        public void GuidesOneAndTwoFollowPlayOfLevelsOneAndTwo()
        {
            StartGame();
            const string g1 = "UiController/BottomLayer/UiGuideStep1(Clone)";
            // The first swipe runs across five board cells; guide 1 hides its first text and
            // triggers its hand animation with these two triggers in order.
            Run($"swipe {Cell} {Cell}#2 {Cell}#3 {Cell}#4 {Cell}#5", "wait 1");
            Assert.False(Find(g1 + "/Text0").activeSelf);
            Assert.Equal(new[] { "Apple", "Pear" }, Get<Animator>(g1 + "/Shadow/Hand/Image").Triggers);
            Run($"swipe {Cell} {Cell}#2 {Cell}#3 {Cell}#4", "wait 1");
            Assert.False(Find(g1 + "/Shadow/Hand").activeSelf);
            // Tapping GotIt and waiting completes tutorial 1 and moves on to level 2, which grants
            // one 10002 prop for guide 2 to use.
            Run("tap " + g1 + "/GotIt", "wait 6");
            Assert.Contains("OnCompleteTutorial 1", Log);
            Assert.Equal("2", Get<Text>("GameSceneController/GameUI/UiGame/Level/Dynamic").text);
            Assert.Equal(1, Count(10002));
            var gold = DataManager.Player.GetBalance();
            // The guide 2 prompt spends that prop, closes the guide and adds 300 gold, then the
            // common guide shows the text stored under 20036.
            Run("tap UiController/BottomLayer/UiGuideStep2(Clone)/Prompt", "wait 3");
            Assert.False(IsOpen("UiController/BottomLayer/UiGuideStep2(Clone)"));
            Assert.Equal(0, Count(10002));
            Assert.Equal(gold + 300, DataManager.Player.GetBalance());
            const string common = "UiController/TopLayer/UiGuideCommon(Clone)";
            Assert.Equal(DataManager.Instance.SelectDescribeById(20036), Get<Text>(common + "/Text").text);
            Run("tap " + common, "wait 1");
            Assert.False(IsOpen(common));
        }

        [Fact]
        public void GuidesThreeAndFourOpenOnTheirLevelsAndUseTheirProps()
        {
            StartGame(3);
            // At level 3 the 10003 prop button stays hidden, and the shadow layer canvas stays
            // disabled, until guide 3's Free option is taken.
            Assert.False(Find("GameSceneController/GameUI/UiGame/Prop/10003").activeSelf);
            Run("wait 1");
            Assert.False(Get<Canvas>("UiController/ShadowLayer").enabled);
            Run("tap UiController/BottomLayer/UiGuideStep3(Clone)/Background/Free", "wait 1");
            Assert.True(Find("GameSceneController/GameUI/UiGame/Prop/10003").activeSelf);
            Assert.False(IsOpen("UiController/BottomLayer/UiGuideStep3(Clone)"));
            // A restart at level 4 shows guide 4, whose prompt completes tutorial 4 and opens the
            // slot machine.
            StartGame(4);
            Run("tap UiController/BottomLayer/UiGuideStep4(Clone)/Prompt", "wait 1");
            Assert.Contains("OnCompleteTutorial 4", Log);
            Assert.True(IsOpen(Slot));
        }

        [Fact]
        public void SwapGuideShowsSwapPriceAndCloses()
        {
            StartGame(5);
            ((UiSwapGuide)UiController.Instance.OpenUI("SwapGuide")).Init(20037);
            const string swap = "UiController/BottomLayer/UiSwapGuide(Clone)";
            Assert.Contains("costs 80 gold", Get<Text>(swap + "/Background/Text").text);
            Run("tap " + swap + "/Close", "wait 1");
            Assert.False(IsOpen(swap));
        }

        [Fact]
        public void MainBarFollowsGoldOpensScreensAndBacksOutGameMapQuit()
        {
            StartGame();
            // The gold text on the main bar follows a credit made directly on the player.
            DataManager.Player.CreditBalance(70);
            Assert.Equal("70", Get<Text>("UiController/MainUI/Gold/Text").text);
            Run("tap UiController/MainUI/Setting", "wait 1");
            Assert.True(IsOpen(Set));
            Run("tap UiController/MainUI/Gold", "wait 1");
            Assert.True(IsOpen("UiController/MiddleLayer/UIShop(Clone)"));
            // Back from the game scene goes to the map scene, where Back is still shown; tapping
            // it again asks the engine to quit.
            Run("tap UiController/MainUI/Back", "wait 1");
            Assert.Null(EngineHost.Find("GameSceneController"));
            Assert.NotNull(EngineHost.Find("MapSceneController"));
            Assert.True(Find("UiController/MainUI/Back").activeSelf);
            Run("tap UiController/MainUI/Back");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void SettingsSwitchesFacebookRewardOnceAndLinks()
        {
            StartGame(5);
            // Music and sound are turned off and notices on through UISet's own methods, and the
            // change must reach AudioManager.
            Run("tap UiController/MainUI/Setting", "wait 1", $"call {Set} UISet.SwitchMusic false", $"call {Set} UISet.SwitchSound false",
                $"call {Set} UISet.SwitchNotice true");
            Assert.False(MonoSingleton<AudioManager>.Instance.MusicSwitch || MonoSingleton<AudioManager>.Instance.SoundSwitch);
            Assert.True(Find(Set + "/noticeOnButton").activeSelf);
            // The first FaceBook tap pays 300 gold and saves FbPic.jpg in the save folder.
            Run("tap " + Set + "/Panel/Middle/FaceBook", "wait 1");
            Assert.Equal(300, DataManager.Player.GetBalance());
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "FbPic.jpg")));
            // After closing settings and dismissing the reward popup, a second FaceBook tap must
            // not pay again and instead shows a 128-wide picture as the icon; the switch states
            // chosen earlier are still shown on reopening.
            Run($"call {Set} UISet.OnCloseBtnClicked", "wait 1", "tap UiController/TopLayer/UiGameReward(Clone)", "wait 1",
                "tap UiController/MainUI/Setting", "wait 1", "tap " + Set + "/Panel/Middle/FaceBook", "wait 1");
            Assert.Equal(300, DataManager.Player.GetBalance());
            Assert.Equal(128, Get<Image>(Set + "/Panel/Middle/FaceBook/Icon").sprite.texture.width);
            Assert.True(Find(Set + "/musicOffButton").activeSelf && Find(Set + "/soundOffButton").activeSelf);
            Assert.True(Find(Set + "/noticeOffButton").activeSelf);
            // The contact button logs a mail intent, and the two policy buttons log OpenURL calls.
            Run($"call {Set} UISet.OnClickTalkToUs", $"call {Set} UISet.OnPrivacyPolicyBtnClicked", $"call {Set} UISet.OnTermsOfServiceBtnClicked");
            Assert.Contains("startActivity android.content.Intent { act=android.intent.action.SENDTO, dat=mailto:support@mail.example", Log);
            Assert.Contains("OpenURL https://legal.example/privacy-policy", Log);
            Assert.Contains("OpenURL https://legal.example/terms-of-service", Log);
            Run($"call {Set} UISet.OnClickRate", "wait 1");
            Assert.True(IsOpen("UiController/TopLayer/UIRate(Clone)"));
        }

        [Fact]
        public void RateSendsHighRatingsToStoreAndLowOnesToMail()
        {
            StartGame(5);
            const string rate = "UiController/TopLayer/UIRate(Clone)";
            // Star index 3 is logged as a rating of 4, and star 2 as 3, so the logged rating is
            // the star index plus one; these high stars show the store panel without opening mail.
            Run("tap UiController/MainUI/Setting", "wait 1", $"call {Set} UISet.OnClickRate", "wait 1", $"call {rate} UIRate.OnClickRateStar 3",
                $"call {rate} UIRate.OnClickRateButton");
            Assert.True(Find(rate + "/gotoStorePanel").activeSelf);
            Assert.DoesNotContain("startActivity", Log);
            // Going to the store logs the store URL, sets ADManager.ignoreAdOnce and closes the
            // rate screen.
            Run($"call {rate} UIRate.OnClickGotoRateButton", "wait 1");
            Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=", Log);
            Assert.Contains("Facebook Rated 4", Log);
            Assert.True(MonoSingleton<ADManager>.Instance.ignoreAdOnce);
            Assert.False(IsOpen(rate));
            Run($"call {Set} UISet.OnClickRate", "wait 1", $"call {rate} UIRate.OnClickRateStar 2", $"call {rate} UIRate.OnClickRateButton", "wait 1");
            // The reopened rate screen is looked up under TopLayer/PoolRoot, where its store panel
            // is inactive after a low rating, and mail is started instead.
            Assert.False(Find(rate.Replace("TopLayer", "TopLayer/PoolRoot") + "/gotoStorePanel").activeSelf);
            Assert.Contains("startActivity", Log);
            Assert.Contains("Facebook Rated 3", Log);
            Assert.False(IsOpen(rate));
        }

        [Fact]
        public void TimeRewardCoinShowsAfterItsIntervalAndPaysEachTap()
        {
            StartGame(5);
            var reward = Get<UITimeReward>("UITimeReward");
            Func<bool> shown = () => reward.rewardButtons.Any(b => b.gameObject.activeInHierarchy);
            // Twenty simulated seconds without a scheduled time show no coin.
            EngineHost.Run(20, 1f);
            Assert.False(shown());
            var schedule = typeof(UITimeReward).GetField("mShowRewardTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Rewrites the private show time to now, so the coin appears within the next six
            // simulated seconds.
            schedule.SetValue(reward, DateTime.Now);
            EngineHost.Run(6, 1f);
            Assert.True(shown());
            // A coin that is left alone hides again within sixteen more seconds.
            EngineHost.Run(16, 1f);
            Assert.False(shown());
            // Twenty forced appearances, each tapped at once, take the balance from 0 to 20, so
            // each tap pays 1 gold.
            for (int i = 0; i < 20; i++)
            {
                schedule.SetValue(reward, DateTime.Now);
                EngineHost.Run(6, 1f);
                Assert.True(shown());
                Run("call UITimeReward UITimeReward.OnClickRewardButton");
                Assert.False(shown());
            }
            Run("wait 2");
            Assert.Equal(20, DataManager.Player.GetBalance());
        }
    }
}
