/*
 * Scroll-list row holding a slice of shop models: row index times the icon count gives the first
 * model index. With 4 icons, row 2 shows models 8 to 11, and slots past the end are cleared.
 */
using UnityEngine;

public class ShopItemRow : ScrollListRow 
{
    #region Editor

    [SerializeField] ShopWindow window;
	[SerializeField] ShopWindowButton[] icons;

	#endregion

	public override void set_index(int index)
	{
		base.set_index(index);
		
		// Skipped in edit mode and for negative indexes.
		if(Application.isPlaying && index >= 0)
		{
			int i = index * icons.Length;
			
			for(int j = 0, k = j + i; j < icons.Length; ++j, k = j + i)
			{
				if(k < window.models_count)
				{
					icons[j].set_model(window.get_model(k));

					if(!icons[j].gameObject.activeSelf)
					{
						icons[j].gameObject.SetActive(true);
					}
				}
				else
				{
					icons[j].clear();
				}
			}
		}
	}
}
