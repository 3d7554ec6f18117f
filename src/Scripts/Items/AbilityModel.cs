/*
 * Asset that defines an ability: its localized description, weapon and special-cost flags, and the
 * AbilityCore that carries its behaviour. Ability calls get_core and initialises the returned core
 * with itself.
 */
using UnityEngine;

[CreateAssetMenu]
public class AbilityModel : ItemModel
{
    #region REFERENCES

    [SerializeField] LocalizedString ability_description;
    [SerializeField] bool weapon;
    [HideInInspector, SerializeField] string core_name;
    [SerializeField] bool special_cost;
    /// <summary>
    /// get_core returns this reference as it is, so every Ability built from this asset gets the
    /// same core instance.
    /// </summary>
    [HideInInspector, SerializeField] AbilityCore core;
    #endregion

    #region STATE
    public bool is_weapon
    {
        get 
        {
            return weapon;
        }
    }
    #endregion

    protected override void build_description()
    {
        description = ability_description.value;
    }

    public AbilityCore get_core() 
    {
        return core;
    }

    public bool is_special_cost()
    {
        return special_cost;
    }
}
