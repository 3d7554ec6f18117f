/*
 * Stores owned skills in the base table and map, plus a serialized list of unlocked skill
 * identifiers. restore applies each owned skill after the base restore. soft_reset disables and
 * drops each skill whose model is not persistent, and hard_reset disables and drops all of them
 * and clears the unlocked list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class SkillSave : ItemDataSave<Skill>
{
    [SerializeField]
    private List<int> unlocked_skills;

    protected override void create_tables()
    {
        table = new Skill[GM.models.skills.count];
        map = new Dictionary<int, Skill>();
        // A deserialized list is kept as it is; a new one is created only when none exists.
        if (unlocked_skills == null)
        {
            unlocked_skills = new List<int>();
        }
    }

    public void unlock_skill(SkillModel model)
    {
        if (!is_unlocked(model))
        {
            // The check above keeps each identifier in the list at most once.
            unlocked_skills.Add(model.identifier);
        }
    }

    public bool is_unlocked(SkillModel model)
    {
        return unlocked_skills.Contains(model.identifier);
    }

    public override void restore()
    {
        base.restore();
        for (int i = 0; i < table.Length; ++i)
        {
            if (table[i] != null)
            {
                table[i].apply();
            }
        }
    }

    public void disable_all()
    {
        for (int i = 0; i < table.Length; ++i)
        {
            if (table[i] != null)
            {
                table[i].disable();
            }
        }
    }

    /// <summary>
    /// Clears the caller's list before filling it; skills whose model has mastery are left out.
    /// </summary>
    public void get_obtained(List<Skill> skills)
    {
        skills.Clear();
        foreach (var it in map)
        {
            var skill = it.Value;
            if (!skill.model.has_mastery)
            {
                skills.Add(skill);
            }
        }
    }

    public override void soft_reset()
    {
        for (int i = 0; i < table.Length; ++i)
        {
            // Skills whose model is null stay in table and map across a soft reset.
            if (table[i] != null && table[i].model != null && !table[i].model.is_persistent)
            {
                table[i].disable();
                // Removes the entry by the model's tid as well, so table and map keep the same
                // skills.
                map.Remove(table[i].model.tid);
                table[i] = null;
            }
        }
    }

    public override void hard_reset()
    {
        unlocked_skills.Clear();

        map.Clear();
        for (int i = 0; i < table.Length; ++i)
        {
            if (table[i] != null)
            {
                table[i].disable();
                table[i] = null;
            }
        }
    }
}
