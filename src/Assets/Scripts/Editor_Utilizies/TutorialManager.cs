/*
 * Runs the tutorial tips in array order. Each frame it shows the current tip once that tip reports
 * ready, and when the tip finishes it advances the saved tutorial index to the next one.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [SerializeField]
    TutorialTip[] tutorials;
    TutorialTip current_tutorial;
    int index;

    public void init()
    {
        for (int i = 0; i < tutorials.Length; i++) tutorials[i].gameObject.SetActive(false);

        // A player with no tutorial progress whose max level is above 2, or who has reset, skips
        // every tip because the index lands past the array. This index is not saved, so the check
        // repeats on each init.
        if ((GM.data.tutorial_index == 0) && (GM.data.level.get_max() > 2 || GM.data.resets > 0))
            index = int.MaxValue;
        else
            index = GM.data.tutorial_index;
    }

    private void Update()
    {
        // An index at or past the array length means no tip remains, and Update does nothing.
        if (index < tutorials.Length && index >= 0)
        {
            var t = tutorials[index];
            if (t.state == TutorialTip.State.hidden)
            {
                // is_ready runs before init activates the tip, which the button-based tips rely
                // on.
                if (t.is_ready()) t.init(index);
            }
            else if (t.state == TutorialTip.State.finished)
            {
                // The saved progress is incremented and then read back, keeping the local index in
                // step with it.
                GM.data.tutorial_index++;
                index = GM.data.tutorial_index;
            }
        }
    }

    [ContextMenu("collect")]
    void collect()
    {
        // An editor context-menu command that fills the array with child tips, inactive ones
        // included.
        tutorials = GetComponentsInChildren<TutorialTip>(true);
    }
}
