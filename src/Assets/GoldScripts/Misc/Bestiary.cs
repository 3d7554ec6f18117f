/*
 * Monster catalogue screen. On its first enable it collects each monster from GM.monsters whose
 * info is not overriden and sizes the scroll list into rows. show_mosnter replaces the demo unit
 * with a fresh instance of the chosen prefab and fills the damage, HP and kill-count fields.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class Bestiary : MonoBehaviour
{
    [SerializeField] private ScrollList list;
    [SerializeField] private UIBounds monster_box;
    public readonly List<Unit> monsters = new List<Unit>();
    [SerializeField] private int list_row_size;
    public Sprite hidden_mosnter;
    public Sprite monster_sprite;
    public Sprite boss_sprite;
    [SerializeField] private TMP_Text damage_field;
    [SerializeField] private TMP_Text hp_field;
    [SerializeField] private TMP_Text kill_field;
    [SerializeField] private SpriteRenderer monster_indicator;
    [SerializeField] private GameObject monster_stats;
    public ConsumableModel book;
    [SerializeField] private LocalizedString alot;
    private Unit unit;

    public void show_mosnter(Unit prefab)
    {
        if (unit != null)
        {
            // Only one demo unit exists at a time, so the previous one is destroyed first.
            Destroy(unit.gameObject);
        }

        monster_stats.SetActive(true);
        unit = Instantiate(prefab, this.transform);
        unit.gameObject.SetActive(true);
        unit.transform.localScale = prefab.transform.localScale;

        unit.show_as_demo(monster_box.bounds);
        // Bosses show the localized alot text instead of an HP number, together with the boss
        // indicator sprite.
        if (unit.monster_is_boss)
        {
            hp_field.text = alot.value;
            monster_indicator.sprite = boss_sprite;
        }
        else
        {
            hp_field.text = Numbers.write_number(unit.get_hp_ratio());
            monster_indicator.sprite = monster_sprite;
        }
        damage_field.text = Numbers.write_number(unit.get_damage());
        kill_field.text = Numbers.write_number(GM.data.monsters.kill_count(unit.info.identifier));
    }

    private void OnEnable()
    {
        // The stats panel stays hidden until a monster has been picked.
        monster_stats.SetActive(unit != null);
        // The list is built once and kept across later enables.
        if (monsters.Count == 0)
        {
            for (int i = 0; i < GM.monsters.count; i++)
            {
                if (!GM.monsters[i].info.overriden)
                {
                    monsters.Add(GM.monsters[i]);
                }
            }
        }
        this.show();
    }

    private void show()
    {
        this.update_list();
    }

    private void update_list()
    {
        // Rows round up, so 11 monsters in rows of 4 need 3 rows.
        int rows = monsters.Count / list_row_size;
        if (monsters.Count % list_row_size != 0)
        {
            rows += 1;
        }
        list.change_count(rows, false); 
    }
}
