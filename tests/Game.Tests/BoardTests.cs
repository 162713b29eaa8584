/*
 * Tests for the word board in the Game scene, driven by a scripted host. BoardTest supplies the
 * helpers: it starts the scene, jumps to a level, finds cells by grid position and turns grid
 * coordinates into the host's "swipe" commands. BoardTests then asserts on board letters, cell
 * positions, gold, props, UI text and saved data after each step. Steps are command strings passed
 * to Run, where "wait n" lets timed effects finish before the next assert. Some tests call
 * LevelData methods directly and check the maps they return. Player and DataManager are static
 * state read through the helper properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThirdParty.Event;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Data;
using WordTown.Manager;
using WordTown.SceneController;
using WordTown.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Drives the Game scene's board: cells by grid position, swipes as the host delivers them.</summary>
    public abstract class BoardTest : GameTest
    {
        /// <summary>
        /// Ui ends in a slash so child names can be appended straight to it; callers use
        /// TrimEnd('/') when they need the UiGame object itself.
        /// </summary>
        protected const string BoardPath = "GameSceneController/Board", Ui = "GameSceneController/GameUI/UiGame/";

        protected GameController Board => Get<GameController>(BoardPath);
        protected LevelData Data => Get<GameSceneController>("GameSceneController").Data;
        /// <summary>
        /// The tests rely on this order when they concatenate Character values into strings such as
        /// "REDEULB", and when they compare cells with a map column by column.
        /// </summary>
        protected Cell[] Cells => Find(BoardPath).GetComponentsInChildren<Cell>();
        protected static PlayerData Player => DataManager.Player;
        protected static int Gold => Player.GetBalance();

        /// <summary>
        /// The invariant culture makes 1.5 print as "1.5", not "1,5", whatever the machine's
        /// culture.
        /// </summary>
        protected void StartGame(float InWait = 1.5f)
        {
            Start("GameSceneController", "UITimeReward", "GmCommand");
            Run("wait " + InWait.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Single throws when no cell or more than one cell is at the position, so a test fails at
        /// once on a gap or a duplicate.
        /// </summary>
        protected Cell At(int InX, int InY) => Cells.Single(c => c.PosX == InX && c.PosY == InY);

        protected static string Text(string InPath) => Get<Text>(InPath).text;

        /// <summary>
        /// For example, ("Bottom", "UiOutOfWord") looks for
        /// "UiController/BottomLayer/UiOutOfWord(Clone)".
        /// </summary>
        protected static bool IsOpen(string InLayer, string InClass) => null != EngineHost.Find("UiController/" + InLayer + "Layer/" + InClass + "(Clone)");

        protected static Animator Anim(Cell InCell) => InCell.transform.Find("Root").GetComponent<Animator>();

        /// <summary>
        /// A cell counts as lit when the last "Hover" value set on its Root animator was true;
        /// GetValueOrDefault gives false when Hover was never set.
        /// </summary>
        protected static bool Lit(Cell InCell) => Anim(InCell).Bools.GetValueOrDefault("Hover");

        /// <summary>
        /// Comparing with true makes a missing Commbo/0 object count as no praise rather than
        /// throwing.
        /// </summary>
        protected static bool Praised => EngineHost.Find("GameSceneController/GameUI/Commbo/0")?.activeSelf == true;

        /// <summary>The host's path of a cell: "Cell(Clone)#k" among the board's children.</summary>
        protected static string PathOf(Cell InCell)
        {
            // k is one plus the number of earlier siblings with the same name; siblings with other
            // names are skipped by the Count filter. For example, the third "Cell(Clone)" child
            // gives "…/Board/Cell(Clone)#3", and the first gets no suffix.
            var parent = InCell.transform.parent;
            var k = Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i)).TakeWhile(t => t != InCell.transform)
                .Count(t => t.name == InCell.name) + 1;
            return BoardPath + "/" + InCell.name + (k > 1 ? "#" + k : "");
        }

        /// <summary>The host's swipe from the cell at (x0, y0) over the cell at (x1, y1).</summary>
        protected string Swipe(int InX0, int InY0, int InX1, int InY1) => "swipe " + PathOf(At(InX0, InY0)) + " " + PathOf(At(InX1, InY1));

        /// <summary>Swipes the next answer the board finds, then waits for the erased cells to go.</summary>
        protected void SolveNext(string InWait = "wait 1")
        {
            // The end cell is the start moved n = length − 1 steps. Orientation value 0 steps +x,
            // 1 steps +y, 2 steps −x and 3 steps −y. For example, a three-letter answer at (3, 2)
            // with value 3 ends at (3, 0).
            var a = Board.NextAnswer;
            int n = a.Answer.Length - 1, o = (int)a.Orientation;
            Run(Swipe(a.PosX, a.PosY, a.PosX + (o == 0 ? n : o == 2 ? -n : 0), a.PosY + (o == 1 ? n : o == 3 ? -n : 0)), InWait);
        }

        /// <summary>Goes to level n (guides passed) as a chosen level starts.</summary>
        protected void Play(int InLevel)
        {
            // Clears GuideStep2 through GuideStep4. The level id is 40000 + level − 1, so Play(3)
            // sets 40002; this matches the CurrentLevel of 40000 + level that is asserted after
            // level `level` is won.
            for (int i = 2; i < 5; i++)
            {
                DataManager.Instance.SetBool("GuideStep" + i, false);
            }
            Player.PlayLevel = 40000 + InLevel - 1;
            Run("call GameSceneController GameSceneController.RestartLevel", "wait 2");
        }

        /// <summary>Columns, bottom-up letters, comma-separated.</summary>
        protected static MapColumn[] Map(string InColumns) => InColumns.Split(',')
            .Select((s, x) => new MapColumn { Columns = s.Select((ch, y) => new MapCell(x, y, ch)).ToArray() }).ToArray();

        /// <summary>
        /// Replaces the board with Map's columns, then waits 2 seconds. In Map, "AB,C" gives column
        /// 0 with A at row 0 and B at row 1, and column 1 with C at row 0.
        /// </summary>
        protected void Build(string InColumns)
        {
            Board.InitMap(Get<GameSceneController>("GameSceneController"), Get<UiGame>(Ui.TrimEnd('/')), Map(InColumns));
            Run("wait 2");
        }
    }

    public class BoardTests : BoardTest
    {
        /// <summary>
        /// Level 3 is laid out on a 6-by-4 config. The swipe along row 0 from x 0 to x 3 reads
        /// GOLD. The gold gained equals the reward cells among the first four cells, which assumes
        /// a zero start balance. A second word found soon after the first turns praise on.
        /// </summary>
        [Fact]
        public void FindingAWordClearsItClosesColumnsShowsCardPraiseAndRewardGold()
        {
            StartGame();
            Play(3);
            // Counted before the swipe, because the found cells are removed.
            var reward = Cells.Take(4).Count(c => c.IsRewardCell);
            Run(Swipe(0, 0, 3, 0), "wait 1.5");
            Assert.Equal("REDEULB", string.Concat(Cells.Select(c => c.Character)));
            var cfg = Data.GetMapConfig(6, 4);
            // The seven cells left all sit in columns 3 and 4, each at its column's x in the
            // 6-by-4 config.
            Assert.Equal(new[] { 3, 3, 3, 4, 4, 4, 4 }, Cells.Select(c => c.PosX));
            Assert.All(Cells, c => Assert.Equal(cfg.ColumnPosArray[c.PosX], (int)Math.Round(c.transform.localPosition.x)));
            Assert.Equal("GOLD", Find(Ui + "Answer/FirstRow").GetComponentsInChildren<TextBgAdapter>().Single().GetComponentInChildren<Text>().text);
            Assert.Equal(reward, Gold);
            Assert.False(Praised);
            Run(Swipe(3, 0, 3, 2), "wait 0.5");
            Assert.True(Praised);
        }

        /// <summary>
        /// The same second word as in the test above gives no praise here, because a wrong swipe
        /// came between the two words.
        /// </summary>
        [Fact]
        public void WrongSwipeClearsNothingShakesAndEndsTheCombo()
        {
            StartGame();
            Play(3);
            Run(Swipe(0, 0, 2, 0));
            Assert.Equal(11, Cells.Length);
            // Only the three cells swiped on row 0 get "Shake"; the board keeps all 11 cells.
            Assert.Equal(new[] { 0, 1, 2 }, Cells.Where(c => Anim(c).Triggers.Contains("Shake")).Select(c => c.PosX));
            Run(Swipe(0, 0, 3, 0), "wait 1");
            Run(Swipe(3, 0, 3, 1));
            // After GOLD clears, the two-cell swipe in column 3 shakes exactly those two cells
            // with "Shake2".
            Assert.Equal(2, Cells.Count(c => Anim(c).Triggers.Contains("Shake2")));
            Run(Swipe(3, 0, 3, 2), "wait 1");
            Assert.Equal(4, Cells.Length);
            Assert.False(Praised);
        }

        /// <summary>
        /// Runs on level 1, since Play is not called. Two words in column 5 count as extra words,
        /// with "APP" last, and fill the bar to 2/3. Repeating one shows a toast and hides the bar.
        /// Later steps dismiss the step-1 guide, see the "full" trigger and common guide 20033,
        /// then find PAL directly.
        /// </summary>
        [Fact]
        public void ExtraWordsFillTheBarPayTheTierAndOpenGuideAndPanel()
        {
            StartGame();
            Run(Swipe(5, 0, 5, 2), Swipe(5, 1, 5, 3));
            Assert.Equal(2, Player.ExtraWordCount);
            Assert.Equal("APP", Data.LocalData.ExtraWord);
            Assert.Equal(2 / 3f, Get<Image>(Ui + "ExtraWord/root/Fg").fillAmount, 3);
            Run(Swipe(5, 0, 5, 2), "wait 0.1");
            Assert.Equal("Already found", Text(Ui + "Toast/Text"));
            Assert.False(Find(Ui + "ExtraWord").activeSelf);
            Run(Swipe(5, 0, 5, 3), "wait 1", "tap UiController/BottomLayer/UiGuideStep1(Clone)/GotIt", "wait 1");
            var gold = Gold;
            Run(Swipe(0, 0, 2, 0), "wait 0.5");
            Assert.Contains("full", Get<Animator>(Ui + "ExtraWord/root").Triggers);
            Assert.True(Find(Ui + "ExtraWord").activeSelf);
            Assert.Equal(DataManager.Instance.SelectDescribeById(20033), Text("UiController/TopLayer/UiGuideCommon(Clone)/Text"));
            Assert.False(DataManager.Instance.GetBool("GuideExtra", true));
            Run("call " + Ui.TrimEnd('/') + " UiGame.OnExtraWordFound PAL", "wait 4");
            // The reward id, the gold gained and the new fill are compared as one tuple, so a
            // failure shows all three.
            Assert.Equal((2, gold + 25, 0.2f), (Player.ExtraRewardId, Gold, Get<Image>(Ui + "ExtraWord/root/Fg").fillAmount));
            Run("tap UiController/TopLayer/UiGuideCommon(Clone)", "wait 1", "tap " + Ui + "ExtraWord/root/ExtraWord_bg", "wait 1");
            Assert.Equal("50", Text("UiController/BottomLayer/UiExtraWord(Clone)/Panel/Count"));
            Assert.False(Get<Button>("UiController/BottomLayer/UiExtraWord(Clone)/Panel/CollectBtn").enabled);
        }

        /// <summary>
        /// For each of levels 1 to 3, one SolveNext runs per word in Exhibition, then the saved row
        /// 0 must hold CurrentLevel 40000 + level. The check at the top of each pass shows that no
        /// interstitial comes before level 3 is won.
        /// </summary>
        [Fact]
        public void FinishingLevelsSavesProgressDispatchesSuccessAndShowsInterstitialsByGap()
        {
            StartGame();
            var won = new List<int>();
            EventDispatcher<int>.Instance.RegisterNetEvent(EventKey.LevelSuccess, won.Add);
            for (int level = 1; level < 4; level++)
            {
                Assert.DoesNotContain("ShowInterstitial", Log);
                Assert.Equal(level.ToString(), Text(Ui + "Level/Dynamic"));
                for (int i = Data.Exhibition.Length; i > 0; i--)
                {
                    SolveNext();
                }
                Run("wait 1");
                Assert.Equal(40000 + level, DataManager.Instance.LocalSQLite3Operate.SelectTbyId<PlayerData>(0).CurrentLevel);
            }
            Assert.Equal(new[] { 1, 2, 3 }, won);
            // Split gives one piece more than the number of occurrences, so after Skip(1) exactly
            // one "ShowInterstitial" must be in the log.
            Assert.Single(Log.Split("ShowInterstitial").Skip(1));
            Assert.Equal(3, DataManager.Instance.GetInt("LastShowInterstitialLevel"));
            Assert.Equal(("4", "BEARFLOWDEER"), (Text(Ui + "Level/Dynamic"), string.Concat(Cells.Select(c => c.Character))));
        }

        /// <summary>
        /// Play(8) is level id 40007. After four answers, CurrentLevel is saved as 40008, but the
        /// board stays on level "8" with 17 cells. Resetting the host and closing the database,
        /// then starting again from the save, shows the same level.
        /// </summary>
        [Fact]
        public void WinningTheLastLevelReplaysItAndASavePastTheTableOpensOnIt()
        {
            StartGame();
            Play(8);
            for (int i = 4; i > 0; i--)
            {
                SolveNext();
            }
            Run("wait 2");
            Assert.Equal((40008, "8", 17), (Player.CurrentLevel, Text(Ui + "Level/Dynamic"), Cells.Length));
            EngineHost.Reset();
            DataManager.Instance.CloseDb();
            StartGame();
            Assert.Equal(("8", 17), (Text(Ui + "Level/Dynamic"), Cells.Length));
        }

        /// <summary>
        /// The third word wins level 2 while the settings panel is open. After the panel closes,
        /// the taps on both props leave each count at 1 and open no out-of-words panel. The board
        /// shows level 3's full letters, whose part after GOLD is the REDEULB left in the first
        /// test.
        /// </summary>
        [Fact]
        public void ThePauseAfterAWinOpensNoPanelAndTakesNoProp()
        {
            StartGame();
            Play(2);
            Player.AddProp(10002, 1);
            Player.AddProp(10003, 1);
            SolveNext();
            SolveNext();
            Run("tap UiController/MainUI/Setting", "wait 1");
            SolveNext("wait 0.5");
            Run("call UiController/MiddleLayer/UISet(Clone) UISet.OnCloseBtnClicked", "tap " + Ui + "Prop/10002", "tap " + Ui + "Prop/10003", "wait 2");
            Assert.False(IsOpen("Bottom", "UiOutOfWord"));
            Assert.Equal((1, 1), (Player.GetPropCount(10002), Player.GetPropCount(10003)));
            Assert.Equal(("3", "GOLDREDEULB"), (Text(Ui + "Level/Dynamic"), string.Concat(Cells.Select(c => c.Character))));
        }

        /// <summary>
        /// On level 5, taking the two column words first leaves NextAnswer null and opens
        /// UiOutOfWord. Restart closes the panel and rebuilds the letters, and four solves then
        /// reach level 6.
        /// </summary>
        [Fact]
        public void FindingWordsInAWrongOrderRunsOutOfWordsAndRestartRebuildsTheLevel()
        {
            StartGame();
            Play(5);
            Run(Swipe(1, 0, 1, 2), "wait 1");
            Run(Swipe(2, 0, 2, 2), "wait 1");
            Assert.Null(Board.NextAnswer);
            Assert.True(IsOpen("Bottom", "UiOutOfWord"));
            Run("tap UiController/BottomLayer/UiOutOfWord(Clone)/Restart", "wait 2");
            Assert.False(IsOpen("Bottom", "UiOutOfWord"));
            Assert.Equal("WAVSEEELECODA", string.Concat(Cells.Select(c => c.Character)));
            for (int i = 4; i > 0; i--)
            {
                SolveNext();
            }
            Run("wait 2");
            Assert.Equal("6", Text(Ui + "Level/Dynamic"));
        }

        /// <summary>
        /// The first tap uses the one hint prop, leaving the gold at 100. The next two taps spend
        /// 60 gold in all, down to 40, and light x 0 and 1 of row 0. Afterwards common guide 20035
        /// shows, and tapping it opens UIShop.
        /// </summary>
        [Fact]
        public void HintSpendsOneThenBuysWithGoldThenGuidesToTheShop()
        {
            StartGame();
            Play(2);
            Player.AddProp(10002, 1);
            Player.CreditBalance(100);
            Run("tap " + Ui + "Prop/10002");
            Assert.Equal((0, 100), (Player.GetPropCount(10002), Gold));
            Run("tap " + Ui + "Prop/10002", "tap " + Ui + "Prop/10002", "wait 1");
            Assert.Equal(40, Gold);
            Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(x => Lit(At(x, 0))));
            Assert.Equal(DataManager.Instance.SelectDescribeById(20035), Text("UiController/TopLayer/UiGuideCommon(Clone)/Text"));
            Run("tap UiController/TopLayer/UiGuideCommon(Clone)", "wait 1");
            Assert.True(IsOpen("Middle", "UIShop"));
        }

        /// <summary>
        /// The asserts fit the eight taps as three that reveal and submit CAT, three for DOG, and
        /// two that light RAT's first two cells. Those cells are at rows 2 and 1, as RAT runs down
        /// from (3, 2).
        /// </summary>
        [Fact]
        public void HintsRevealEachNextAnswerInItsDirectionAndSubmitTheLastLetter()
        {
            StartGame();
            Play(2);
            Player.AddProp(10002, 8);
            for (int i = 0; i < 8; i++)
            {
                Run("tap " + Ui + "Prop/10002", "wait 1");
            }
            Assert.Equal(("RAT", 3, 2, WordOrientation.Down), (Board.NextAnswer.Answer, Board.NextAnswer.PosX, Board.NextAnswer.PosY, Board.NextAnswer.Orientation));
            Assert.Equal(new[] { "CAT", "DOG" }, Find(Ui + "Answer").GetComponentsInChildren<TextBgAdapter>().Select(t => t.GetComponentInChildren<Text>().text));
            Assert.Equal(new[] { 1, 2 }, Cells.Where(Lit).Select(c => c.PosY));
        }

        /// <summary>
        /// The letters are compared sorted, so only their multiset has to survive the shuffle. The
        /// shuffle prop is taken as soon as it is tapped, while IsShufflePlaying is still true. The
        /// single answer-row entry is the word solved before the shuffle.
        /// </summary>
        [Fact]
        public void ShuffleLaysOutTheWordsLeftAnewKeepingRewardCells()
        {
            StartGame();
            Play(5);
            SolveNext();
            Player.AddProp(10003, 1);
            var letters = string.Concat(Cells.Select(c => c.Character).OrderBy(c => c));
            var rewards = Cells.Count(c => c.IsRewardCell);
            Run("tap " + Ui + "Prop/10003");
            Assert.True(Board.IsShufflePlaying);
            Assert.Equal(0, Player.GetPropCount(10003));
            Run("wait 4");
            Assert.False(Board.IsShufflePlaying);
            Assert.Equal(letters, string.Concat(Cells.Select(c => c.Character).OrderBy(c => c)));
            Assert.Equal(rewards, Cells.Count(c => c.IsRewardCell));
            Assert.NotNull(Board.NextAnswer);
            Assert.Single(Find(Ui + "Answer").GetComponentsInChildren<TextBgAdapter>());
        }

        /// <summary>
        /// GetMapCell returns the same instance on repeated calls during the first play. The cells
        /// match it column by column, and two of them carry rewards. Replaying level 1 after
        /// winning builds a new map of 9 cells with no reward cells.
        /// </summary>
        [Fact]
        public void LevelOneShowsItsPrestoredMapWithRewardCellsAndAReplayARandomOne()
        {
            StartGame();
            var data = Data;
            var map = data.GetMapCell();
            Assert.Same(map, data.GetMapCell());
            Assert.Equal(map.SelectMany(c => c.Columns).Select(m => (m.PosX, m.PosY, m.Character)), Cells.Select(c => (c.PosX, c.PosY, c.Character)));
            Assert.Equal(2, Cells.Count(c => c.IsRewardCell));
            SolveNext();
            SolveNext();
            Run("wait 2");
            Play(1);
            Assert.NotSame(map, data.GetMapCell());
            Assert.Equal(9, Cells.Length);
            Assert.DoesNotContain(Cells, c => c.IsRewardCell);
        }

        [Fact]
        public void RandomMapsPlaceEveryWordInALineOnColumnsStackedFromRowZero()
        {
            StartGame();
            for (int id = 40000; id < 40008; id++)
            {
                var data = Player.GetLevelDataById(id);
                var words = data.Exhibition;
                // Each i from 1 to 2^n − 1 picks the words whose bit j is set. For example, with
                // three words, i = 5 picks words 0 and 2. Every non-empty subset is re-laid out,
                // and a fresh full random map is checked on each pass too.
                for (int i = 1; i < 1 << words.Length; i++)
                {
                    var left = words.Where((w, j) => (i >> j & 1) == 1).ToList();
                    CheckMap(data.GetRandomMapCell(), words);
                    CheckMap(data.GetReRandomMapCell(left), left);
                }
                Assert.Null(data.GetReRandomMapCell(null));
            }
            // RandomMapCell is private, so it is reached through reflection. It is called here
            // with word lists of up to ten letters.
            var random = typeof(LevelData).GetMethod("RandomMapCell", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            foreach (var words in new[] { new[] { "WORDSEARCH" }, new[] { "CROSSWORD", "WORDSEARCH" } })
            {
                CheckMap((MapColumn[])random.Invoke(Data, new object[] { words, new[] { 0, 0 }, new[] { 100, 100 } }), words);
            }
        }

        /// <summary>
        /// Checks a map against a 9-by-12 grid. Every column holds 1 to 12 cells, each with
        /// PosX/PosY equal to its indexes, so columns stack from row 0 with no gaps. The cell total
        /// must equal the letter total. Empty grid slots stay '\0' and never match a letter.
        /// </summary>
        private static void CheckMap(MapColumn[] InMap, IList<string> InWords)
        {
            Assert.InRange(InMap.Length, 1, 9);
            var grid = new char[9, 12];
            for (int x = 0; x < InMap.Length; x++)
            {
                Assert.InRange(InMap[x].Columns.Length, 1, 12);
                for (int y = 0; y < InMap[x].Columns.Length; y++)
                {
                    var cell = InMap[x].Columns[y];
                    Assert.Equal((x, y), (cell.PosX, cell.PosY));
                    grid[x, y] = cell.Character;
                }
            }
            Assert.Equal(InWords.Sum(w => w.Length), InMap.Sum(c => c.Columns.Length));
            foreach (var word in InWords)
            {
                var n = word.Length;
                // k covers all 9 × 12 × 4 = 432 pairs of start cell and direction: d = k % 4 uses
                // SolveNext's coding, x = k / 4 % 9 and y = k / 36. For example, k = 37 starts at
                // (0, 1) going +y. The word must match letter by letter within the grid.
                Assert.True(Enumerable.Range(0, 9 * 12 * 4).Any(k =>
                    Enumerable.Range(0, n).All(i =>
                    {
                        int d = k % 4, x = k / 4 % 9 + (d == 0 ? i : d == 2 ? -i : 0), y = k / 36 + (d == 1 ? i : d == 3 ? -i : 0);
                        return x >= 0 && x < 9 && y >= 0 && y < 12 && grid[x, y] == word[i];
                    })), word + " not in a line");
            }
        }

        /// <summary>
        /// The same map is marked again for n from 17 down to 1, and each call must leave exactly n
        /// reward cells. The final call with 0 is asserted to leave one reward cell, the count left
        /// by the call with 1 before it.
        /// </summary>
        [Fact]
        public void RewardCellsMarkExactlyTheCountAskedAndZeroLeavesThem()
        {
            StartGame();
            var data = Player.GetLevelDataById(40007);
            var map = data.GetRandomMapCell();
            for (int n = 17; n > 0; n--)
            {
                data.SetRewardGold(map, n);
                Assert.Equal(n, map.Sum(c => c.Columns.Count(m => m.IsRewardCell)));
            }
            data.SetRewardGold(map, 0);
            Assert.Equal(1, map.Sum(c => c.Columns.Count(m => m.IsRewardCell)));
        }

        /// <summary>
        /// For each case the cell length is checked, the scale is length / 96 (84 gives 0.875),
        /// there is one column position per column, and there are always 12 row positions.
        /// Neighbouring positions differ by exactly the cell length. The first and last columns sum
        /// to within ±1 of zero, which centres the columns.
        /// </summary>
        [Fact]
        public void MapConfigSizesCellsByColumnsAndRowsAndCentresTheColumns()
        {
            StartGame();
            foreach (var (cols, rows, len) in new[] { (1, 9, 96), (6, 4, 96), (7, 9, 96), (8, 4, 84), (9, 12, 74), (3, 10, 74) })
            {
                var cfg = Data.GetMapConfig(cols, rows);
                Assert.Equal((len, len / 96f, cols, 12), (cfg.CellLen, cfg.CellScale, cfg.ColumnPosArray.Length, cfg.RowPosArray.Length));
                Assert.InRange(cfg.ColumnPosArray[0] + cfg.ColumnPosArray[cols - 1], -1, 1);
                Assert.All(Enumerable.Range(1, 11), y => Assert.Equal(len, cfg.RowPosArray[y] - cfg.RowPosArray[y - 1]));
                Assert.All(Enumerable.Range(1, cols - 1), x => Assert.Equal(len, cfg.ColumnPosArray[x] - cfg.ColumnPosArray[x - 1]));
            }
        }

        /// <summary>
        /// On level 1, a press and an enter select from the pressed cell along the axis with the
        /// larger move. (0,0)→(5,3) reads all of row 0, "APPLEP". (5,3)→(0,0) stops after R because
        /// the cell to its left is empty. The tie (4,0)→(5,1) gives only E. Nothing is submitted as
        /// a word, so 9 cells remain.
        /// </summary>
        [Fact]
        public void SelectionRunsAlongTheDominantAxisFromThePressedCellAndStopsAtAGap()
        {
            StartGame();
            foreach (var (x0, y0, x1, y1, word) in new[] { (0, 0, 5, 3, "APPLEP"), (5, 3, 0, 0, "R"), (4, 0, 5, 1, "E"), (5, 3, 5, 0, "RAEP") })
            {
                EngineHost.PointerDown(At(x0, y0).gameObject);
                EngineHost.PointerEnter(At(x1, y1).gameObject);
                Assert.Equal(word, Text(Ui + "Select/Text"));
                EngineHost.PointerUp();
                Run("wait 0.1");
            }
            Assert.Equal(9, Cells.Length);
        }

        /// <summary>
        /// Each row builds a map, finds one word and checks the word left, the column it ends in
        /// and its orientation. For example, in "A,P,P,L,EPEAR", clearing APPLE takes the E under
        /// PEAR, so PEAR drops to row 0 and moves from column 4 to 3. The positions use the config
        /// for the map's first size.
        /// </summary>
        [Theory]
        [InlineData("PEARAPPLE", 0, 0, 0, 3, "APPLE", 0, WordOrientation.Up)]
        [InlineData("A,P,P,L,EPEAR", 0, 0, 4, 0, "PEAR", 3, WordOrientation.Up)]
        [InlineData("PEAR,A,P,P,L,E", 1, 0, 5, 0, "PEAR", 2, WordOrientation.Up)]
        [InlineData("APPLE,RAEP", 1, 3, 1, 0, "APPLE", 0, WordOrientation.Up)]
        [InlineData("ELPPA,R,A,E,P", 4, 0, 1, 0, "APPLE", 2, WordOrientation.Down)]
        public void FoundWordDropsTheCellsAboveAndPacksColumnsTowardTheMiddle(string InMap, int InX0, int InY0, int InX1, int InY1, string InLeft, int InX, WordOrientation InOrientation)
        {
            StartGame();
            Build(InMap);
            Run(Swipe(InX0, InY0, InX1, InY1), "wait 1.5");
            var a = Board.NextAnswer;
            Assert.Equal((InLeft, InX, InOrientation), (a.Answer, a.PosX, a.Orientation));
            var map = Map(InMap);
            // The config is sized by the built map's column count and tallest column, not by the
            // board after the clear.
            var cfg = Data.GetMapConfig(map.Length, map.Max(c => c.Columns.Length));
            Assert.Equal(InLeft.Length, Cells.Length);
            Assert.All(Cells, c => Assert.Equal((cfg.ColumnPosArray[c.PosX], cfg.RowPosArray[c.PosY]),
                ((int)Math.Round(c.transform.localPosition.x), (int)Math.Round(c.transform.localPosition.y))));
        }
    }
}
