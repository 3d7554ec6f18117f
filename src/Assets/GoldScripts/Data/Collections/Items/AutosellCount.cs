/*
 * Holds editable copies of the config's sell level and autosell flags. They are reloaded on each
 * OnEnable and written back only by apply, so closing without apply discards the changes.
 */
using UnityEngine;
using TMPro;

public class AutosellCount : MonoBehaviour
{
    [SerializeField] private TMP_Text text_field;

    private int autosell;
    private int level;
    [System.NonSerialized]
    private int last_count = -1;

    void OnEnable()
    {
        this.level = GM.data.config.sell_level;
        this.autosell = GM.data.config.autosell;
        // -1 makes update_text write the field for any loaded level other than -1.
        this.last_count = -1;
        update_text();
    }

    public void update() { }

    public void toggle_autosell(int index)
    {
        this.autosell = Matan.toggle_flag(index, autosell);
    }

    public int get_autosell()
    {
        return autosell;
    }

    public void apply()
    {
        GM.data.config.sell_level = level;
        GM.data.config.autosell = autosell;
    }

    public void change_level(int count)
    {
        // Clamped at 0: a level of 2 with a count of -5 gives 0.
        level = Mathf.Max(level + count, 0);
        update_text();
    }

    private void update_text()
    {
        if (level != last_count)
        {
            last_count = level;
            text_field.text = last_count.ToString();
        }
    }
}
