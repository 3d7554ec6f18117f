/*
 * Lists the perks of one mastery in the icon grid, ordered by the level at which each perk opens.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Окно с перками определённого мастерства открывающимися на разных уровнях
/// </summary>
public class MasteryTreeWindow : MonoBehaviour
{

  [SerializeField]
  private SkillPreview[] icons;
  [SerializeField]
  private UIGrid grid;
  [SerializeField]
  private bool is_enabled = true;

  readonly List<SkillModel> mastery_perks = new List<SkillModel>();


  public void show_mastery(int mastery_index)
  {
    // When is_enabled is false, the window is neither activated nor filled.
    if (!is_enabled) return;
    gameObject.SetActive(true);
    mastery_perks.Clear();
    for (int i = 0; i < GM.models.skills.count; ++i)
    {
      SkillModel model = GM.models.skills[i];
      PotentialModel mastery = model.get_target_mastery();
      // Skills without a target mastery are skipped.
      if (mastery != null)
        if (mastery.tid == mastery_index)
          add_perk(model);

    }

    for (int i = 0; i < icons.Length; ++i)
    {
      // Icons beyond the perk count are hidden; perks beyond the icon count are not shown.
      if (i < mastery_perks.Count)
      {
        icons[i].gameObject.SetActive(true);
        icons[i].show(mastery_perks[i]);

      }
      else
        icons[i].gameObject.SetActive(false);
    }

  }
  private void add_perk(SkillModel perk)
  {
    bool added = false;
    // Inserts before the first strictly higher target level. With levels 5 and 10 already listed,
    // a 7 goes between them and another 10 goes after the existing one.
    for (int i = 0; i < mastery_perks.Count && !added; ++i)
      if (perk.get_target_level() < mastery_perks[i].get_target_level())
      {
        mastery_perks.Insert(i, perk);
        added = true;
      }

    if (!added)
      mastery_perks.Add(perk);

  }

  [ContextMenu("collect")]
  public void collect()
  {


    grid = GetComponentInChildren<UIGrid>(true);
    icons = GetComponentsInChildren<SkillPreview>(true);


  }
}
