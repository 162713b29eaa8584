namespace WordTown.Manager
{
    public enum GameScene
    {
        Launch,
        Map,
        Game,
    }
}
