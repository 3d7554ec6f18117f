/*
 * Drives one hotbar slot for an equipped ability: a click uses it, a right click toggles its
 * autocast, and a coloured light plus a greyscale icon with a countdown show its state.
 * ActiveAbilityPanel creates these icons and feeds them through set_index, set_hotkey and
 * set_ability. update_frame runs on the UI timeline and polls the ability's cooldown each frame,
 * changing the material and the countdown text only when they differ. update_light picks the light
 * sprite from the ability's mode and timers.
 */
using UnityEngine;
using UnityEngine.Rendering;
using TMPro;

public class ActiveAbilityIcon : CustomBehaviour, IAbilitySlot {
    [SerializeField] TouchControls controls;
    [SerializeField] BoundedIcon icon;
    [SerializeField] BoundedIcon border;
    [SerializeField] Sprite empty_border;
    [SerializeField] Sprite ab_border;
    [SerializeField] TMP_Text cooldown;
    [SerializeField] TMP_Text hotkey;
    [SerializeField] HoverTween hover;
    [SerializeField] SpriteRenderer light_icon;
    [Space]
    [SerializeField] Sprite cd_light;
    [SerializeField] Sprite autocast_light;
    [SerializeField] Sprite usable_light;
    [SerializeField] Sprite passive_light;
    [SerializeField] ParticleSystem cd_effect;

    /// <summary>
    /// Last whole-second value written to the cooldown text, so the text is rebuilt only when the
    /// displayed second changes.
    /// </summary>
    int cooldown_left;

    Ability ability;

    SpriteRenderer icon_renderer;
    int index;

    public override Core.Layer timeline { get { return Core.Layer.ui; } }

    protected override void Awake() {
        base.Awake();
        cooldown.gameObject.SetActive(false);
        icon_renderer = icon.get_renderer();
        controls.on_select.add(on_select);
        controls.on_diselect.add(on_diselect);
        controls.on_click.add(use);
        controls.on_right_click.add(toggle_autocast);
    }

    public void set_index(int index) { this.index = index; }

    public Bounds get_bounds() { return border.bounds; }

    public void set_hotkey(int s) { hotkey.text = s.ToString(); }

    public void set_ability(Ability _ability) {
        if (_ability != null) {
            ability = _ability;
            icon.set_icon(ability.get_icon(), ability.model.get_border_padding());
            border.set_icon(ab_border);
            light_icon.gameObject.SetActive(true);
            hotkey.gameObject.SetActive(true);
            update_light();
        } else {
            clear();
        }
    }

    public void clear() {
        hide_cooldown();

        ability = null;
        icon.set_icon(null);
        border.set_icon(empty_border);
        light_icon.gameObject.SetActive(false);
        hotkey.gameObject.SetActive(false);
    }

    public void use() {
        if (ability != null) {
            ability.use();
            update_light();
        } else {
            // An empty slot opens the ability window so the player can fill it.
            GM.scene.gui.show_ability_window();
        }
    }

    public void toggle_autocast() {
        // Autocast can be toggled only when GM.autocast is above zero and the ability is usable;
        // non-usable abilities keep the passive light.
        if (GM.autocast > 0) {
            if (ability != null && ability.is_usable) {
                ability.set_automode(!ability.automode());
                update_light();
                show_tip();
            }
        }
    }

    /// <summary>
    /// Light priority: the autocast light when the ability is in automode and GM.autocast_enabled
    /// is set. Otherwise the passive light for a non-usable ability. Otherwise the usable light
    /// only when both cooldown and duration are ready, and the cd light in every other case.
    /// </summary>
    void update_light() {
        if (ability != null) {
            if (ability.automode() && GM.autocast_enabled) {
                light_icon.sprite = autocast_light;
            } else {
                if (!ability.is_usable) {
                    light_icon.sprite = passive_light;
                } else {
                    if (ability.cooldown.is_ready)
                        light_icon.sprite = ability.duration.is_ready ? usable_light : cd_light;
                    else
                        light_icon.sprite = cd_light;
                }
            }
        }
    }

    public override void update_frame() {
        if (ability != null) {
            // While cooling down (ratio below 1), the first such frame switches to greyscale and
            // shows the countdown. The material comparison keeps this from repeating on later
            // frames.
            if (ability.cooldown.ratio < 1.0f) {
                if (icon_renderer.sharedMaterial != GM.parameters.greyscale) {
                    icon_renderer.sharedMaterial = GM.parameters.greyscale;
                    cooldown.gameObject.SetActive(true);

                    update_light();
                }
                int cd = ability.cooldown.seconds_left;
                if (cd != cooldown_left) {
                    cooldown.text = Numbers.convert_time(cd);
                    cooldown_left = cd;
                }
            } else if (ability.cooldown.ratio == 1.0f && icon_renderer.sharedMaterial != GM.parameters.sprite_material) {
                hide_cooldown();
            }

            update_light();
        }
    }

    void hide_cooldown() {
        icon_renderer.sharedMaterial = GM.parameters.sprite_material;
        cooldown.gameObject.SetActive(false);
        // Zeroing cooldown_left makes the countdown text refresh on the next cooldown unless its
        // first value is 0.
        cooldown_left = 0;

        update_light();
    }

    public void show_cd_effect() {
        cd_effect.Play();
    }

    void show_tip() {
        if (ability != null)
            Ability.show_tip(UI.tip, ability, icon.bounds, new Vector2(0.0f, 1.0f), new Vector2(1.1f, 1.0f), true);
    }

    void on_select() {
    }

    void on_diselect() {
        UI.tip.hide();
    }

    public GameObject get_object() {
        return gameObject;
    }

    public int get_slot_index() {
        return index;
    }
}
