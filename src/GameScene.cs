/// <summary>
/// Two scenes, with Main as zero and Battle as one.
/// </summary>
public enum GameScene
{
    Main = 0,
    Battle = 1
}
