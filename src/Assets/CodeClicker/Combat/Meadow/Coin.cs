/*
 * A dropped gold coin. drop stores the pickup and removal callbacks and fixes the coin's gold
 * value from the base value, the global coin modifier and the pet coin bonus. Its lifetime is
 * extended by the coin_time parameter. A click shows the gold popup and fires on_pickup; on
 * timeout the coin collects itself when autocoin is on, and otherwise starts removal, which ends
 * in on_remove.
 */
using UnityEngine;

public class Coin : PickableItem {
    [SerializeField] SpriteRenderer sprite_renderer;
    [SerializeField] Sprite static_sprite;

    System.Action<Coin> on_pickup;
    System.Action<Coin> on_remove;

    public double gold_value {
        get; private set;
    }

    public override void on_pause() {
        base.on_pause();
        // Freezes the coin animation while the timeline is paused and resumes it at normal speed
        // otherwise.
        anim.speed = timeline.is_paused ? 0 : 1;
    }

    public void drop(Bounds bounds, Vector3 position, Vector3 velocity, int drop_level, double value, System.Action<Coin> on_pickup, System.Action<Coin> on_remove) {
        base.drop(bounds, position, velocity, drop_level);
        this.on_pickup = on_pickup;
        this.on_remove = on_remove;
        // A base value below 1, such as 0.3, is treated as 1 before modification; Pet.coin_bonus
        // is the multiplier the Chicken pet writes.
        gold_value = GM.coin_value.modify(value > 1 ? value : 1) * Pet.coin_bonus;

        shape.enabled = true;
        anim.enabled = true;
    }

    protected override float calculate_end_time() {
        return base.calculate_end_time() + (float)GM.coin_time.value;
    }

    protected override void stop() {
        base.stop();
        anim.enabled = false;
        sprite_renderer.transform.eulerAngles = Vector3.zero;
        sprite_renderer.sprite = static_sprite;
    }

    public override void interact () {
        if (!interactable) {
            return;
        }

		UI.text.show_gold(transform.position, gold_value);
        base.interact ();
        shape.enabled = true;

        // on_pickup is invoked without a null check, so drop must have run before any interaction.
        on_pickup(this);
    }

    protected override void time_over() {
        // With autocoin on, an expired coin is collected as if clicked instead of disappearing.
        if (GM.autocoin_enabled) {
            interact();
        } else {
            prepare_remove();
        }
    }

    protected override void remove() {
        base.remove();
        on_remove(this);        
    }
}
