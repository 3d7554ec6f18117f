/*
 * Passes when the player's current pet is the configured one and has reached the given level;
 * returns false without game data.
 */
using System.Text;
using UnityEngine;

public class PetLevelPredicate : ParameterPredicate
{
    [SerializeField] PetCore pet;
    [SerializeField] int level;

    public override bool check()
    {
        if (GM.data != null)
        {
            var saved_pet = GM.data.pets;
            // All three parts must hold: a pet exists, its core id equals pet.id, and its level is
            // at least level.
            return saved_pet.has_pet &&
                saved_pet.core.id == pet.id &&
                saved_pet.get_level() >= level;
        }

        return false;
    }

    public override string get_tag()
    {
        return "pet_level_pred";
    }

    public override void append_description(StringBuilder string_builder)
    {
        // The localized format receives the pet's name as argument 0 and the level as argument 1.
        string_builder.AppendFormat(description.value, pet.get_name(), level);
    }

}
