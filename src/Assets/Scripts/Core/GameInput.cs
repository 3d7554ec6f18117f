public static class GameInput
{
    public static bool enabled = true;
}
