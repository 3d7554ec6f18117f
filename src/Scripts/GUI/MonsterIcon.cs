/*
 * Shows one bestiary monster as a clickable icon. set_monster picks the monster from the bestiary
 * and shows its real sprite only if it has been killed at least once; otherwise it shows the
 * bestiary's hidden_mosnter sprite. A click opens the monster's entry only under the same kill
 * condition, and select and deselect play the hover tween.
 */
using UnityEngine;
using TMPro;

public class MonsterIcon : MonoBehaviour {
    [SerializeField] private TouchControls controls;
    [SerializeField] private Bestiary bestiary;
    [SerializeField] private UIBounds box;
    [SerializeField] private HoverTween hover;
    [SerializeField] private SpriteRenderer icon;
    [SerializeField] private CombinedButtonTween press_tween;

    Unit monster;

    public bool is_enabled { get { return true; } }

    private void Awake() {
        controls.on_select.add(select);
        controls.on_diselect.add(diselect);
        controls.on_click.add(on_click);
    }

    public TouchControls get_controls() {
        return controls;
    }

    public void set_monster(int index) {
        monster = bestiary.monsters[index];
        if (GM.data.monsters.kill_count(monster.info.identifier) > 0)
            icon.sprite = monster.info.sprite;
        else
            icon.sprite = bestiary.hidden_mosnter;
    }

    void on_click() {
        if(GM.data.monsters.kill_count(monster.info.identifier) > 0)
            bestiary.show_mosnter(monster);
    }

    public void diselect() {
        hover.start_backward();
    }

    public void select() {
        hover.start_forward();
    }

    public void pointer_stay(Vector3 point) { }

    /// <summary>
    /// Hit test against the bounds of box.
    /// </summary>
    public bool contains(Vector3 point) {
        return Matan.point_in(box.bounds, point);
    }
}
