/*
 * Fills the pet panel with the pet's icon, bond number, level, bonus text, XP bar and the icons of
 * unlocked eggs held in the inventory. When a pet exists, OnEnable shows it, refreshes XP and
 * eggs, and subscribes update_xp to XP changes; OnDisable removes that subscription. show_pet must
 * run before update_xp, because update_xp reads the pet and bonus_tip that show_pet sets.
 */
using UnityEngine;

public class PetScreen : MonoBehaviour
{
    #region Editor

    [SerializeField] PetIcon pet_icon;
    [SerializeField] Scale level_bar;
    [SerializeField] TMPro.TMP_Text level_field;
    [SerializeField] TMPro.TMP_Text bond_field;
    [SerializeField] TMPro.TMP_Text bonus_field;
    [SerializeField] LocalizedString level_tag;
    [SerializeField] LocalizedString bond_tag;

    [SerializeField] PetEgg[] eggs;

    [SerializeField] UIGrid grid;
    [SerializeField] ItemButton[] egg_icons;

    #endregion

    #region Private

    PetCore pet;

    StringNumber level_tip;
    StringNumber bonus_tip;

    void Awake()
    {
        // The level text template is built once from the localized tag; update_xp builds it too if
        // it runs before Awake.
        level_tip = new StringNumber(level_tag.value);
    }

    #endregion

    public void show_pet(PetCore pet)
    {
        this.pet = pet;

        pet_icon.show_pet(pet);
        // The bond shown is the stored bond plus one, so a stored 2 displays as 3.
        bond_field.text = string.Format(bond_tag.value, 
            GM.data.pets.get_pet(pet.id).bond + 1);

        // The bonus template depends on the pet, so it is rebuilt on every show_pet.
        bonus_tip = new StringNumber(pet.get_bonus_tag());

        update_xp();
    }

    void OnEnable()
    {
        if(GM.data.pets.has_pet)
        {
            show_pet(GM.data.pets.core);
            update_xp();
            update_eggs();

            GM.data.pets.on_xp_changed.add(update_xp);
        }
    }

    void update_eggs()
    {
        var unlocked = new System.Collections.Generic.List<Consumable>();

        // An egg is listed only if it is both unlocked and in the inventory, and matches keep the
        // order of the eggs array.
        for(int i = 0; i < eggs.Length; i++)
        {
            if(eggs[i].unlocked && GM.data.inventory.has(eggs[i].tid))
            {
                unlocked.Add(GM.data.inventory.get_item(eggs[i].tid));
            }
        }

        // Icons are filled in order and the rest are hidden. With 5 icons and 2 matching eggs,
        // icons 0 and 1 show while 2 to 4 are hidden. Eggs beyond the icon count are not shown.
        for(int i = 0; i < egg_icons.Length; i++)
        {
            if(i < unlocked.Count)
            {
                egg_icons[i].gameObject.SetActive(true);
                egg_icons[i].set_item(unlocked[i]);
            }
            else
            {
                egg_icons[i].gameObject.SetActive(false);
            }
        }

        // The grid is rebuilt after the visibility changes so its layout matches the icons now
        // active.
        grid.rebuild();
    }

    void OnDisable()
    {
        GM.data.pets.on_xp_changed.remove(update_xp);
    }

    public void update_xp()
    {
        if(level_tip == null) level_tip = new StringNumber(level_tag.value);

        int l = GM.data.pets.get_level();

        // The level is shown plus one, so get_level 0 displays 1. The bonus uses the raw level.
        // Text is rewritten only when set_value returns true.
        if(level_tip.set_value(l + 1))
        {
            level_field.text = level_tip.str;
        }

        if(bonus_tip.set_value(pet.get_bonus_value(l)))
        {
            bonus_field.text = bonus_tip.str;
        }

        level_bar.set_value(GM.data.pets.get_xp_ratio());
    }
}
