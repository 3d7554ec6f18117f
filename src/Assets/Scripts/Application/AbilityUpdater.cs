/// <summary>
/// Forwards each frame update to GM.data.abilities.update_abilities, so abilities tick along with
/// the other CustomBehaviour frames.
/// </summary>
public class AbilityUpdater : CustomBehaviour {
    public override void update_frame()
    {
        GM.data.abilities.update_abilities();
    }
}
