/*
 * Holds the in-game GUI. init runs init on every listed GUIElement, then unlocks the screen and
 * starts comics and tutorials. The other methods pass requests on to the matching window, panel or
 * queue. lock_screen and unlock_screen pair the GameInput enabled flag with a screen blocker
 * object.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour
{
    [SerializeField] GUIElement[] elements;
    [SerializeField] Comics comics;
    [SerializeField] PotentialTooltip potential_tooltip;
    [SerializeField] DeathWindow death_window;
    [SerializeField] AbilitySelectWindow ability_window;
    [SerializeField] GameObject screen_blocker;
    [SerializeField] MessageQueue message_queue;
    [SerializeField] HpBar mosnter_hp;
    [SerializeField] HpBar boss_hp;
    [SerializeField] TutorialManager tutorials;
    [SerializeField] OfflineLootWindow offline_loot_window;

    public MasteryPanel mastery_panel;
    public SkillPanel skill_panel;
    public ActiveAbilityPanel ability_panel;
    public SkillsWindow perk_window;
    public LevelUpMessage level_up_window;
    public MasteryTreeWindow mastery_tree;
    public CreateBackupWindow backup_window;

    public OfflineLootWindow offline_window => offline_loot_window;
    public PotentialTooltip potential_tip => potential_tooltip;

    public void init()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            // elements is filled by the collect context menu, so an element added later is not
            // initialized here until it is collected again.
            elements[i].init();
        }
        unlock_screen();
        comics.init();
        tutorials.init();
    }

    private void Start()
    {
        // Runs in Start, and shows offline loot only when GM.data.offline_loot holds a value.
        if (GM.data.offline_loot != null)
        {
            offline_loot_window.show();
        }
    }

    public void show_message(MessageQueue.Type type, int index = 0)
    {
        message_queue.add(type, index);
    }

    public void show_ability_window()
    {
        ability_window.show();
    }

    public void show_death_window()
    {
        death_window.show();
    }

    public void lock_screen()
    {
        GameInput.enabled = false;
        Vector3 screen_blocker_pos = screen_blocker.transform.position;
        // Places the blocker one unit past the camera on z and keeps its x and y.
        screen_blocker_pos.z = MainCamera.self.transform.position.z + 1;
        screen_blocker.transform.position = screen_blocker_pos;
        screen_blocker.SetActive(true);
    }

    public void unlock_screen()
    {
        GameInput.enabled = true;
        screen_blocker.SetActive(false);
    }

    public void show_monster_hp(Unit unit, bool is_boss)
    {
        // Regular and boss bars come from separate HpBar objects, each with its own pool.
        if (!is_boss)
            mosnter_hp.show(unit);
        else
            boss_hp.show(unit);
    }

    public void remove_monster_bars()
    {
        mosnter_hp.clear_pool();
        boss_hp.clear_pool();
    }

    public void show_comics()
    {
        comics.show();
    }

    [ContextMenu("collect")]
    void collect()
    {
        // Passing true includes inactive children.
        elements = GetComponentsInChildren<GUIElement>(true);
    }
}
