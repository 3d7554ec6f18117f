/*
 * Floating health bar for a Unit, handed out from a pool. show, called on the bar that owns the
 * pool, pops a bar, binds it to the target and fills in its value and hp text. Each bar registers
 * with Core.Updater in Awake. While active, update_frame follows the target's hp bar point and
 * normalized hp, and returns the bar to the pool once the target is null or dead.
 */
using UnityEngine;
using TMPro;

public class HpBar : Scale, ICustomBehavior
{
    [SerializeField] TMP_Text text_field;

    double last_hp;
    Unit target;
    PersistantPool<HpBar> pool;

    bool text_field_enabled;

    public Core.Layer timeline => Core.Layer.main;
    public bool can_be_updated => gameObject.activeInHierarchy;
    public bool exists { get; set; }

    private void Awake()
    {
        Core.Updater.add(this);
        exists = true;
    }

    private void OnDestroy()
    {
        exists = false;
    }

    public void show(Unit target)
    {
        if (pool == null)
        {
            // The pool is created on the first show, and each bar it creates gets this shared pool
            // reference and starts inactive.
            pool = new PersistantPool<HpBar>(this, 0, p =>
            {
                p.pool = pool;
                p.gameObject.SetActive(false);
            });
        }
        HpBar bar = pool.pop();
        // pop may return null, in which case nothing is shown.
        if (bar != null)
        {
            bar.gameObject.SetActive(true);
            bar.target = target;
            bar.update_target();
            bar.text_field.text = Numbers.write_number(target.get_hp());
            bar.last_hp = target.get_hp();
            // The text starts hidden, and update_target then turns it on according to the config
            // or the hover state.
            bar.text_field.gameObject.SetActive(false);
            bar.text_field_enabled = false;
            bar.set_value(target.normalized_hp);
        }
    }

    void update_target()
    {
        transform.position = target.get_hp_bar_point();
        set_value(target.normalized_hp);
        // With show_monster_hp on, the text stays visible; otherwise it follows target.mouse_in.
        if (GM.data.config.show_monster_hp)
        {
            if (!text_field_enabled)
                toggle_text(true);
        }
        else if(target.mouse_in != text_field_enabled)
        {
            toggle_text(target.mouse_in);
        }
        double hp = target.get_hp();
        // The text is formatted only when hp changes.
        if (hp != last_hp)
        {
            last_hp = hp;
            text_field.text = Numbers.write_number(hp);
        }
    }

    void toggle_text(bool t)
    {
        text_field_enabled = t;
        text_field.gameObject.SetActive(t);
    }

    public void hide()
    {
        target = null;
        gameObject.SetActive(false);
        // hide relies on the pool reference set by the creation callback.
        pool.push(this);
    }

    public void update_frame()
    {
        if (target == null || target.is_dead)
        {
            hide();
        }
        else
        {
            update_target();
        }
    }

    public void clear_pool()
    {
        if (pool != null)
            pool.clear();
    }

    public void on_pause()
    {
    }
}
