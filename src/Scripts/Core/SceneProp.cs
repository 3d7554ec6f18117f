/// <summary>
/// Gives the gameplay scene index the name evil_lair.
/// </summary>
public static class SceneProp
{
    public const int evil_lair = Scenes.gameplay;
}
