/// <summary>
/// Carries one hit's amount and flags by value, as a plain struct with no logic.
/// </summary>
public struct Damage
{
    public double value;
    public bool critical;
    public float stun_time;
    public bool instant_death;
    public bool is_auto;
}
