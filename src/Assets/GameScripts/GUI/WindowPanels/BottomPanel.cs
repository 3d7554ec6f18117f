/*
 * Lays out the bottom bar in one of two saved arrangements, chosen at init from the camera aspect
 * ratio. Each State stores the positions of the panel and its children, the back sprite size and
 * how many mastery and skill buttons to show. set_state applies a State, and copy captures the
 * current scene layout. The context menu items let the editor preview or record the wide and
 * narrow states.
 */
using UnityEngine;

public class BottomPanel : GUIElement
{
    [SerializeField] SkillPanel skills;
    [SerializeField] MasteryPanel masteries;
    [SerializeField] Transform mastery_grid;
    [SerializeField] Transform left_arrow;
    [SerializeField] Transform right_arrow;
    [SerializeField] Transform level_count_btn;
    [SerializeField] Transform perks_button;
    [SerializeField] SpriteRenderer back;

    [SerializeField] State wide;
    [SerializeField] State narrow;

    public override void init()
    {
        // Returns quietly on a repeat call instead of reaching the base error log.
        if (init_complete)
            return;
        // A 4:3 screen, aspect about 1.33, gets the narrow layout; 16:9, about 1.78, gets the wide
        // one.
        if (MainCamera.self.aspect < 1.35d)
        {
            set_narrow();
        }
        else
        {
            set_wide();
        }
        // The layout, including show_count and button_count, is applied before the child panels
        // run init.
        skills.init();
        masteries.init();
        // base.init comes last, so init_complete is set only after the panels are set up.
        base.init();
    }

    void set_state(State state)
    {
        transform.position = state.position;
        transform.localScale = state.scale;
        skills.transform.localPosition = state.skill;
        masteries.transform.localPosition = state.masteries;
        mastery_grid.localPosition = state.mastery_grid;
        left_arrow.localPosition = state.left_arrow;
        right_arrow.localPosition = state.right_arrow;
        level_count_btn.localPosition = state.count_btn;
        perks_button.localPosition = state.perks_btn;
        masteries.show_count = state.mastery_count;
        skills.button_count = state.skill_count;
        back.size = state.size;
    }

    State copy()
    {
        return new State()
        {
            position = transform.position,
            scale = transform.localScale,
            skill = skills.transform.localPosition,
            masteries = masteries.transform.localPosition,
            mastery_grid = mastery_grid.localPosition,
            left_arrow = left_arrow.localPosition,
            right_arrow = right_arrow.localPosition,
            count_btn = level_count_btn.localPosition,
            perks_btn = perks_button.localPosition,
            mastery_count = masteries.show_count,
            skill_count = skills.button_count,
            size = back.size
        };
    }

    [ContextMenu("Set Wide")]
    void set_wide()
    {
        set_state(wide);
    }
    [ContextMenu("Set Narrow")]
    void set_narrow()
    {
        set_state(narrow);
    }
    [ContextMenu("_____write Wide")]
    void copy_wide()
    {
        // Writes the current scene layout into the serialized state, so the layout must be
        // arranged by hand first.
        wide = copy();
    }
    [ContextMenu("_____write Narrow")]
    void copy_narrow()
    {
        narrow = copy();
    }

    [System.Serializable]
    struct State
    {
        public Vector3 position;
        public Vector3 scale;
        public Vector3 skill;
        public Vector3 masteries;
        public Vector3 mastery_grid;
        public Vector3 left_arrow;
        public Vector3 right_arrow;
        public Vector3 count_btn;
        public Vector3 perks_btn;
        public Vector2 size;
        public int mastery_count;
        public int skill_count;
    }
}
