/*
 * Row in the skills scroll list, sliced like shop rows. Each icon receives a skill tid from the
 * window for index row times icon count plus slot. The context-menu collect fills icons from child
 * SkillButtons.
 */
using UnityEngine;

public class SkillWindowRow : ScrollListRow
{
    #region Editor

    [SerializeField] SkillsWindow window;
	[SerializeField] SkillButton[] icons;

	#endregion

	public override void set_index(int index)
	{
		base.set_index(index);
		
		if(Application.isPlaying && index >= 0)
		{
			int i = index * icons.Length;
			
			for(int j = 0, k = j + i; j < icons.Length; ++j, k = j + i)
			{
				// icon_count depends on the window's current mode.
				if(k < window.icon_count)
				{
					if(!icons[j].gameObject.activeSelf)
					{
						icons[j].gameObject.SetActive(true);
					}

					icons[j].set_skill(window.get_skill_to_show(k));
				}
				else
				{
					icons[j].clear();
				}
			}
		}
	}

    [ContextMenu("collect")]
    void collect()
    {
        icons = GetComponentsInChildren<SkillButton>();
    }
}
