using WordTown.Core;
using WordTown.Manager;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartCreatesSaveAndBuildsLevelOne()
        {
            Start("GameSceneController", "UITimeReward", "GmCommand");
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "Dynamic.db")));
            Assert.Equal(40000, DataManager.Player.CurrentLevel);
            Assert.Equal(9, Find("GameSceneController/Board").GetComponentsInChildren<Cell>().Length);
        }
    }
}
