/// <summary>
/// These names match Unity's mouse messages, so a MonoBehaviour that implements this also gets them
/// from Unity.
/// </summary>
public interface ITriggerTarget
{
    void OnMouseDown();
    void OnMouseUp();
}
