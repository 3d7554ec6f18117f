/// <summary>
/// Hook for objects that need to act when a scene unloads.
/// </summary>
public interface IOnSceneUnload
{
    void unload();
}
