/*
 * Checks a first start and a restart on the same save through the BoardTest helpers. The first
 * start must write the save database and a cached chapter image, build one main UI and lay out
 * level 40000 (shown as "1"). The second start runs after resetting the engine host and closing
 * the database, and it must read progress, gold and a prop back from that save.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using WordTown.Manager;
using WordTown.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests : BoardTest
    {
        [Fact]
        public void StartCreatesSaveServicesAndShowsLevelOne()
        {
            StartGame(2);
            Assert.True(File.Exists(Path.Combine(SaveDir, "Dynamic.db")));
            Assert.True(File.Exists(Path.Combine(SaveDir, "ChapterBackground", "bg1.jpg")));
            Assert.Single(Find("UiController/MainUI").GetComponentsInChildren<UiMain>());
            Assert.Equal((40000, 0), (Player.CurrentLevel, Gold));
            Assert.Equal(("1", "FRUIT"), (Text(Ui + "Level/Dynamic"), Text(Ui + "Theme")));
            Assert.Equal("APPLEPEAR", string.Concat(Cells.Select(c => c.Character)));
            var cfg = Data.GetMapConfig(6, 4);
            // Each cell must sit at the 6-by-4 map config's column coordinate for its PosX and row
            // coordinate for its PosY.
            Assert.All(Cells, c => Assert.Equal(new Vector2(cfg.ColumnPosArray[c.PosX], cfg.RowPosArray[c.PosY]), (Vector2)c.transform.localPosition));
            Assert.True(IsOpen("Bottom", "UiGuideStep1"));
        }

        [Fact]
        public void SecondStartOnTheSameSaveKeepsProgressGoldAndProps()
        {
            StartGame();
            Player.AddProp(10003, 2);
            SolveNext();
            SolveNext();
            Run("wait 2");
            var gold = Gold;
            // Resetting the host and closing the database let the next StartGame open the existing
            // files again.
            EngineHost.Reset();
            DataManager.Instance.CloseDb();
            StartGame();
            Assert.Equal((40001, gold, 2), (Player.CurrentLevel, Gold, Player.GetPropCount(10003)));
            Assert.Equal(("2", "CATDOGTAR"), (Text(Ui + "Level/Dynamic"), string.Concat(Cells.Select(c => c.Character))));
            // The first-step guide appears only on the fresh save, not on the restart.
            Assert.False(IsOpen("Bottom", "UiGuideStep1"));
        }
    }
}
