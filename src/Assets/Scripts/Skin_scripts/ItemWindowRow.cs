/*
 * Fills one scroll row of item buttons from the inventory window's filtered list.
 */
using UnityEngine;

/// <summary>
/// Строчка с предметами в окне снаряги
/// </summary>
public class ItemWindowRow : ScrollListRow
{

  [SerializeField]
  private InventoryWindow window;
  [SerializeField]
  private ItemButton[] icons;

  public override void set_index(int index)
  {
    base.set_index(index);
    if (Application.isPlaying)

      if (index >= 0)
      {
        // The first item index is the row index times buttons per row, so row 2 with 4 buttons
        // shows items 8 to 11; j is recomputed after each increment.
        int start = index * icons.Length;
        for (int i = 0, j = i + start; i < icons.Length; ++i, j = i + start)
        {
          IInventoryItem item = window.get_filtered(j);
          // A null result past the end of the filtered list clears the button.
          if (item != null)
          {
            icons[i].set_item(item);
            if (!icons[i].gameObject.activeSelf)
              icons[i].gameObject.SetActive(true);

          }
          else
          {
            icons[i].clear();
          }
        }
      }
  }

}
