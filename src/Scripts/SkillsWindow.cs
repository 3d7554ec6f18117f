/*
 * Skills window with four tabs: available perks (filtered skills without mastery), obtained perks,
 * masteries (filtered skills with mastery) and the pet screen. change_mode tints the tab buttons,
 * swaps the list for the pet screen, and rebuilds the list. update_list fills the current mode's
 * collection and sets icon_count, and rows fetch entries by index through get_skill_to_show.
 * Subscriptions to skill filter, skill added and pet changes last from Awake to OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillsWindow : Window
{
    public enum Mode { available_perks, obtained_perks, masteries, pet }

    const int pet_btn = 3;

    #region Editor

    [SerializeField] ScrollList list;
    [SerializeField] int list_row_size;

    [SerializeField] PetScreen pet_screen;

    [SerializeField] UIGrid buttons_grid;

    [SerializeField] SpriteRenderer[] buttons;
    [SerializeField] GameObject pet_button;

    #endregion

    Mode mode;

    List<SkillModel> perks = new List<SkillModel>();
    List<Skill> purchased = new List<Skill>();
    List<SkillModel> masteries = new List<SkillModel>();

    public int icon_count { get; private set; }

    #region Private

    void Awake()
    {
        GM.model_filter.on_skills_changed.add(update_list);
        GM.data.skills.on_item_added.add(on_skill_added);

        GM.data.pets.on_pet_changed.add(on_pet_chnged);
    }

    void OnDestroy()
    {
        GM.model_filter.on_skills_changed.remove(update_list);
        GM.data.skills.on_item_added.remove(on_skill_added);

        GM.data.pets.on_pet_changed.remove(on_pet_chnged);
    }

    #endregion

    public override void init()
    {
        base.init();

        gameObject.SetActive(false);
    }

    public void change_mode(int new_mode)
    {
        // Tab button i is lit when i equals the mode, so the buttons must follow the enum order.
        mode = (Mode) new_mode;

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].sharedMaterial = new_mode == i ? GM.parameters.sprite_material : GM.parameters.greyscale;
        }

        if(mode == Mode.pet)
        {
            list.gameObject.SetActive(false);
            pet_screen.gameObject.SetActive(true);
        }
        else
        {
            list.gameObject.SetActive(true);
            pet_screen.gameObject.SetActive(false);

            // While inactive the list is not built; show rebuilds it through change_mode.
            if(gameObject.activeSelf)
            {
                update_list();
                list.reset(0);
            }
        }
    }

    void update_list()
    {
        // Updates from events are skipped while the window is hidden.
        if(!gameObject.activeSelf) return;

        if(mode == Mode.available_perks)
        {
            perks.Clear();

            for(int i = 0; i < GM.model_filter.skills.Count; i++)
            {
                if(!GM.model_filter.skills[i].has_mastery) perks.Add(GM.model_filter.skills[i]);
            }

            icon_count = perks.Count;
        }
        else if(mode == Mode.obtained_perks)
        {
            GM.data.skills.get_obtained(purchased);

            icon_count = purchased.Count;
        }
        else
        {
            masteries.Clear();

            for(int i = 0; i < GM.model_filter.skills.Count; i++)
            {
                if(GM.model_filter.skills[i].has_mastery)
                    masteries.Add(GM.model_filter.skills[i]);
            }

            icon_count = masteries.Count;
        }

        // Rows by ceiling division: 9 icons in rows of 4 gives 3 rows.
        int x = icon_count / list_row_size;

        if(icon_count % list_row_size != 0)
        {
            ++x;
        }

        list.change_count(x, false);
    }

    /// <summary>
    /// index must be below icon_count for the current mode.
    /// </summary>
    public int get_skill_to_show(int index)
    {
        if(mode == Mode.available_perks)
        {
            return perks[index].tid;
        }
        else if(mode == Mode.obtained_perks)
        {
            return purchased[index].model.tid;
        }
        else
        {
            return masteries[index].tid;
        }
    }

    void on_skill_added(Skill skill)
    {
        if(!gameObject.activeSelf) return;

        update_list();
    }

    public void show_masteries()
    {
        // show first resets to available perks, then switches here.
        show();
        change_mode((int) Mode.masteries);
    }

    public override void show()
    {
        base.show();

        // Opening always starts on the available perks tab.
        change_mode((int) Mode.available_perks);

        pet_button.SetActive(GM.data.pets.has_pet);

        buttons_grid.rebuild();
    }

    void on_pet_chnged(PetCore pet)
    {
        // A null pet is ignored, and the pet button stays as it was.
        if(pet != null)
        {
            pet_button.SetActive(true);

            buttons_grid.rebuild();

            pet_screen.show_pet(pet);
        }
    }
}
