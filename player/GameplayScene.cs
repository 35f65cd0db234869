static partial class Scenes
{
    public static void GameplayScene()
    {
    }
}
