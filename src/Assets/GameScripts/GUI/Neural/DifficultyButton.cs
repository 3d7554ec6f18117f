/*
 * Button that cycles the difficulty and shows the current level. update_button sets the icon
 * sprite from the level that GM.data.config.get_difficulty returns. A hover tooltip lists the
 * current level's name and gold income and, below the top level, the next one. The button
 * refreshes on enable, after next_difficulty, and on the config's difficulty-changed event it
 * subscribes to in Awake.
 */
using UnityEngine;
using TMPro;

public class DifficultyButton : MonoBehaviour
{
    [SerializeField] Sprite[] icons;
    [SerializeField] LocalizedString[] tips;
    [SerializeField] SpriteRenderer icon;
    [SerializeField] UIBounds bounds;
    [SerializeField] LocalizedString header;
    [SerializeField] LocalizedString description;
    [SerializeField] LocalizedString current_level;
    [SerializeField] LocalizedString next_level;
    [SerializeField] LocalizedString income_msg;

    LocalizedString current_tip;

    bool mouse_in;

    private void Awake()
    {
        GM.data.config.on_difficulty_changed.add(update_button);
    }

    private void OnDestroy()
    {
        if (GM.data != null)
            GM.data.config.on_difficulty_changed.remove(update_button);
    }

    private void OnEnable()
    {
        update_button();
    }

    private void OnDisable()
    {
        mouse_in = false;
    }

    public void next_difficulty()
    {
        GM.data.config.next_wave_mode();
        update_button();
    }

    private void show_tip()
    {
        GenericTooltip tip = UI.tip;
        tip.start_building(5f);
        tip.add_header(header.value, GM.parameters.skill_color);
        tip.space(0.1f);
        int level = GM.data.config.get_difficulty();
        // Income grows linearly with level: with a modifier of 0.5, level 2 reports 1.
        double income = GM.difficulty_gold_mod.value * level;
        tip.add_text(string.Format(current_level.value, tips[level].value), Color.white, 2.5f, TextAlignmentOptions.Center, FontStyles.Normal, true);
        tip.add_text(string.Format(income_msg.value, income), Color.white, 2.5f, TextAlignmentOptions.Center, FontStyles.Normal, true);
        tip.space(0.1f);
        // Level 2 is treated as the highest, so only lower levels show a next-level preview, which
        // reads tips at index level plus one.
        if (level < 2)
        {
            level++;
            income = GM.difficulty_gold_mod.value * level;
            tip.add_text(string.Format(next_level.value, tips[level].value), Color.white, 2.5f, TextAlignmentOptions.Center, FontStyles.Normal, true);
            tip.add_text(string.Format(income_msg.value, income), Color.white, 2.5f, TextAlignmentOptions.Center, FontStyles.Normal, true);
        }
        tip.space(0.1f);
        tip.show_tip(bounds.bounds, new Vector2(0.5f, 1f), new Vector2(0.5f, -0.1f));
    }

    public void update_button()
    {
        int level = GM.data.config.get_difficulty();
        // icons and tips are indexed by level, so both need an entry for every value
        // get_difficulty returns.
        icon.sprite = icons[level];
        current_tip = tips[level];
        // Rebuilds an open tooltip so it tracks a change made while hovering.
        if (mouse_in)
            show_tip();
    }

    private void OnMouseEnter()
    {
        mouse_in = true;
        show_tip();
    }

    private void OnMouseExit()
    {
        mouse_in = false;
        UI.tip.hide();
    }
}
