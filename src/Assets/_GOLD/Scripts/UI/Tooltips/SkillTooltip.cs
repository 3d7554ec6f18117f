/*
 * Tooltip for a skill. show_skill colours the label by kind, fills the name, description and
 * formatted cost, then activates itself.
 */
using UnityEngine;
using TMPro;

public class SkillTooltip : Tooltip
{
    [SerializeField] private TMP_Text label;
    [SerializeField] private TMP_Text description;
    [SerializeField] private TMP_Text price;

    public override void init()
    {
        base.init();
        label.color = GameParams.instance.skill_color;
    }

    public void show_skill(SkillModel skill)
    {
        // Priority is mastery, then ability, then plain skill, so a skill with both a mastery and
        // an ability gets the mastery colour.
        if (skill.has_mastery)
        {
            label.color = GM.parameters.mastery_color;
        }
        else if (skill.has_ability)
        {
            label.color = GM.parameters.ability_color;
        }
        else
        {
            label.color = GM.parameters.skill_color;
        }

        label.text = skill.get_local_name();
        description.text = skill.get_description();
        price.text = Numbers.convert_cost(skill.get_cost());
        gameObject.SetActive(true);
    }
}
