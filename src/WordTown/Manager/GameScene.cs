/*
 * Names the two scenes the game manager switches between: Map and Game.
 */
namespace WordTown.Manager
{
    public enum GameScene
    {
        Map,
        Game,
    }
}
