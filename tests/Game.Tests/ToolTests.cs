/*
 * Drives four tool scenes through scripted input and checks their visible and saved effects. The
 * GM panel is exercised by touch gestures, typed fields and GUI buttons. The animation demo is
 * checked through the y positions of its tiles. The level editor is checked through its CellArray
 * grid in edit and play mode. The chapter-image cache is checked against the files in
 * streamingAssetsPath and the save folder.
 */
using System.IO;
using System.Linq;
using DG.Tweening;
using ThirdParty.ExtraTools;
using UnityEngine;
using UnityEngine.UI;
using WordTown.EditorScene;
using WordTown.Manager;
using Xunit;

namespace Game.Tests
{
    /// <summary>The GM panel, the animation demo, the level editor and the chapter images.</summary>
    public class ToolTests : GameTest
    {
        /// <summary>
        /// Returns the local y of each direct child of InRoot in child order, so positions can be
        /// compared before and after a tween.
        /// </summary>
        private static float[] Ys(string InRoot)
        {
            var trans = Find(InRoot).transform;
            return Enumerable.Range(0, trans.childCount).Select(i => trans.GetChild(i).localPosition.y).ToArray();
        }

        [Fact]
        public void GmPanelShowsOnFourTouchesAndSetsLevelGoldAndProp()
        {
            Start("GameSceneController", "UITimeReward", "GmCommand");
            var player = DataManager.Player;
            int gold = player.GetBalance(), prop = player.GetPropCount(10002);
            // A three-touch gesture does not bring up the panel, so typing 500 and pressing Add
            // leaves the balance unchanged.
            Run("touch 3", "type 2 500", "gui Add 1");
            Assert.Equal(gold, player.GetBalance());
            // After four touches, field 1 takes the level for Go, field 2 the gold for the first
            // Add and field 3 the prop id for the second Add.
            Run("touch 4", "type 1 40003", "gui Go", "type 2 250", "gui Add 1", "type 3 10002", "gui Add 2");
            Assert.Equal(40003, player.CurrentLevel);
            // The jump must also reach the database, read back as the PlayerData row with id 0.
            Assert.Equal(40003, DataManager.Instance.LocalSQLite3Operate.SelectTbyId<WordTown.Data.PlayerData>(0).CurrentLevel);
            Assert.Equal(gold + 250, player.GetBalance());
            Assert.Equal(prop + 1, player.GetPropCount(10002));
            // Another four-touch gesture followed by Add must not credit the 250 again.
            Run("touch 4", "gui Add 1");
            Assert.Equal(gold + 250, player.GetBalance());
        }

        [Fact]
        public void AnimationDemoDropsInAndShufflesOffTheBoard()
        {
            Start("GameAnimDemo");
            var demo = Get<GameAnimDemo>("GameAnimDemo");
            Assert.Equal(Ease.InOutElastic, demo.TimeConfig.AnimEase);
            Assert.Equal(0.6f, demo.TimeConfig.WaitTime);
            // Reset parks all nine tiles above y 500, off the top of the board.
            Run("gui Reset");
            var start = Ys("GameAnimDemo");
            Assert.Equal(9, start.Length);
            Assert.All(start, y => Assert.True(y > 500));
            // Play drops every tile by exactly one RealScreenHeight: with a start y of 600 and a
            // height of 1920, a tile ends at -1320.
            Run("gui Play", "wait 2");
            Assert.Equal(start.Select(y => y - DataManager.RealScreenHeight), Ys("GameAnimDemo"));
            // Neither Reset Shuffle nor the first 0.3 seconds of Shuffle moves the tiles away from
            // their dropped positions.
            Run("gui \"Reset Shuffle\"", "wait 0.1");
            Assert.Equal(start.Select(y => y - DataManager.RealScreenHeight), Ys("GameAnimDemo"));
            Run("gui Shuffle", "wait 0.3");
            Assert.Equal(start.Select(y => y - DataManager.RealScreenHeight), Ys("GameAnimDemo"));
            // Once Shuffle finishes, every tile shares the single y -RealScreenHeight, whatever
            // its start height.
            Run("wait 2");
            Assert.All(Ys("GameAnimDemo"), y => Assert.Equal(-DataManager.RealScreenHeight, y));
        }

        [Fact]
        public void LevelEditorDragsInEditModeAndClearsWordsInPlayMode()
        {
            Start("EditorMapController");
            var editor = Get<EditorMapController>("EditorMapController");
            var cells = editor.CellArray;
            Assert.Equal(9, cells.Cast<EditorCell>().Count(c => null != c));
            // r is the ninth spawned cell and starts at cells[5, 3]. e is the seventh.
            GameObject r = Find("EditorMapController/Panel/EditorCell(Clone)#9"), e = Find("EditorMapController/Panel/EditorCell(Clone)#7");
            var tile = r.GetComponent<EditorCell>();
            // One cell is 96 units, and the x offset moves the column index first: -96 x and +96 y
            // move r from (240, -64) at cells[5, 3] to (144, 32) at cells[4, 4], leaving its old
            // slot null.
            EngineHost.Drag(r, new Vector2(-96, 96));
            Assert.Same(tile, cells[4, 4]);
            Assert.Null(cells[5, 3]);
            Assert.Equal(new Vector3(144, 32), r.transform.localPosition);
            EngineHost.Drag(e, new Vector2(0, -96));
            Assert.Equal(new Vector3(240, -256), e.transform.localPosition);
            // The reverse drag must put the same tile back at cells[5, 3].
            EngineHost.Drag(r, new Vector2(96, -96));
            Assert.Same(tile, cells[5, 3]);
            // In edit mode a swipe only moves input, so all nine cells survive.
            Run("swipe EditorMapController/Panel/EditorCell(Clone) EditorMapController/Panel/EditorCell(Clone)#5");
            Assert.Equal(9, cells.Cast<EditorCell>().Count(c => null != c));
            Run("call EditorMapController EditorMapController.OnModeBtnClicked");
            Assert.False(editor.IsEditorMode);
            // In play mode dragging no longer moves cells.
            EngineHost.Drag(r, new Vector2(-96, 0));
            Assert.Same(tile, cells[5, 3]);
            // The same swipe now selects and removes a word, leaving four cells that spell PEAR up
            // column 3, from y 0 to y 3.
            Run("swipe EditorMapController/Panel/EditorCell(Clone) EditorMapController/Panel/EditorCell(Clone)#5", "wait 0.1");
            Assert.Equal(4, cells.Cast<EditorCell>().Count(c => null != c));
            Assert.Equal("PEAR", string.Concat(Enumerable.Range(0, 4).Select(y => cells[3, y].Character)));
            // OnRunBtnClicked returns the remaining word and empties the whole grid.
            Assert.Equal("PEAR", editor.OnRunBtnClicked());
            Assert.DoesNotContain(cells.Cast<EditorCell>(), c => null != c);
            Run("call EditorMapController EditorMapController.OnModeBtnClicked");
            Assert.True(editor.IsEditorMode);
        }

        [Fact]
        public void ChapterImagesCacheDefaultsShowCachedOrDefaultAndDownload()
        {
            Start("MapSceneController");
            string cache = Path.Combine(SaveDir, "ChapterBackground"), assets = Application.streamingAssetsPath;
            // Starting the map scene copies the default images from streaming assets into the
            // cache byte for byte.
            foreach (var name in new[] { "bg1.jpg", "icon1.png" })
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(assets, name)), File.ReadAllBytes(Path.Combine(cache, name)));
            }
            var img = Get<Image>("MapSceneController/Background");
            Assert.Equal(4, img.sprite.texture.width);
            // A 7-by-5 PNG written straight into the cache is loaded as is and takes the scale
            // passed in, here 2.
            var c = new Texture2D(7, 5).EncodeToPNG();
            File.WriteAllBytes(Path.Combine(cache, "c.png"), c);
            NetImage.Instance.LoadLocalImg(img, "c.png", Vector3.one * 2, false);
            Assert.Equal((7, 5, 2f), (img.sprite.texture.width, img.sprite.texture.height, img.transform.localScale.x));
            // bg2.jpg is not cached yet, so with the last argument true the image first shows the
            // icon1.png default. After 0.1 seconds it shows the fetched file, whose cached bytes
            // equal a PNG encoding.
            NetImage.Instance.LoadLocalImg(img, "bg2.jpg", Vector3.one, true);
            Assert.Equal(File.ReadAllBytes(Path.Combine(assets, "icon1.png")), img.sprite.texture.EncodeToPNG());
            Run("wait 0.1");
            Assert.Equal(File.ReadAllBytes(Path.Combine(cache, "bg2.jpg")), img.sprite.texture.EncodeToPNG());
            // A deleted default is restored from streaming assets. A net download writes n.png
            // without touching the c.png it names.
            File.Delete(Path.Combine(cache, "icon1.png"));
            NetImage.Instance.DownloadFromStreamingAssets("icon1.png");
            NetImage.Instance.DownloadFromNet("n.png", "c.png");
            Run("wait 0.1");
            Assert.True(File.Exists(Path.Combine(cache, "n.png")));
            Assert.Equal(c, File.ReadAllBytes(Path.Combine(cache, "c.png")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(assets, "icon1.png")), File.ReadAllBytes(Path.Combine(cache, "icon1.png")));
            Assert.DoesNotContain("Download image error", Log);
        }
    }
}
