/*
 * One bestiary row of monster icons; set_index shows the monsters for that row and hides icons
 * past the end of the window's monster list. Awake builds a BoundsSystem from each icon's touch
 * controls, and pointer events from the scroll list are forwarded to the icons through it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Строка в списке монстров в бестиарии
/// </summary>
public class MonsterRow : ScrollListElement
{

  [SerializeField]
  private MonsterIcon[] icons;
  [SerializeField]
  private Bestiary window;
  [SerializeField]
  private UIGrid grid;

  private BoundsSystem bounds_system;

  private void Awake()
  {
    List<TouchControls> controls = new List<TouchControls>(icons.Length);
    for (int i = 0; i < icons.Length; ++i)
      controls.Add(icons[i].get_controls());
    bounds_system = new BoundsSystem(controls);
  }

  public override void set_index(int index)
  {
    base.set_index(index);
    if (Application.isPlaying)
      if (index >= 0)
      {
        // The monster index is the row index times icons per row plus the column; row 1 with 5
        // icons covers monsters 5 to 9.
        int start = index * icons.Length;
        for (int i = 0, j = i + start; i < icons.Length; ++i, j = i + start)
          if (j < window.monsters.Count)
          {
            icons[i].set_monster(j);
            icons[i].gameObject.SetActive(true);
          }
          else
          {
            icons[i].gameObject.SetActive(false);
          }
      }
  }

  public override void pointer_exit()
  {
    // The null check covers calls that arrive before Awake has built the bounds system.
    if (bounds_system != null)
      bounds_system.update(false, Vector3.zero);
  }

  public override void pointer_stay(Vector3 point)
  {
    if (bounds_system != null)
      bounds_system.update(true, point);
  }

  public override bool contains(Vector3 point)
  {
    // The hit test uses the grid's bounds, not a bound of the row itself.
    return Matan.point_in(grid.bounds, point);
  }

  [ContextMenu("collect")]
  private void collect()
  {
    icons = GetComponentsInChildren<MonsterIcon>();
  }
}
