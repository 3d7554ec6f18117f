/*
 * Shows floating damage, critical, gold, item and message texts. Damage, critical and gold go
 * through play_repeated_text, each with its own TextRepeatOptions. A new value near a text of the
 * same kind that is not yet pooled, within the time window, is added to that text's value and the
 * text is reset instead of spawning a new one.
 */
using System;
using UnityEngine;

public class TextPool : MonoBehaviour {
    private const string plus = "+{0}";

    [SerializeField] FloatingText damage;
    [SerializeField] TextRepeatOptions damage_options;
    [SerializeField] FloatingText critical;
    [SerializeField] TextRepeatOptions critical_options;
    [SerializeField] FloatingText coins;
    [SerializeField] TextRepeatOptions coin_options;
    [SerializeField] FloatingText items;
    [SerializeField] FloatingText text_message;

    public Color green;
    public Color red;
    
    public void show_damage(Vector3 point, double value) {
        if (GM.data.config.show_damage_text) {
            play_repeated_text(damage, damage_options, point, value, Numbers.convert_damage_done);
        }
    }

    public void show_critical(Vector3 point, double value) {
        if (GM.data.config.show_damage_text) {
            play_repeated_text(critical, critical_options, point, value, Numbers.convert_damage_done);
        }
    }

    public FloatingText show_gold(Vector3 point, double value) {
        if (GM.data.config.show_gold_text) {
            return play_repeated_text(coins, coin_options, point, value, Numbers.convert_coins);
        }
        return null;
    }

    public void show_item(ItemModel model, int count, Vector3 position) {
        // Shows the count with a plus sign, so 3 becomes "+3".
        items.play_at(position, model, string.Format(plus, count.ToString()));
    }

    FloatingText play_repeated_text(FloatingText prefab, TextRepeatOptions options, Vector3 point, double value, Func<double, string> converter) {
        if (options.should_repeat(point)) {
            // For example, 10 is shown, then 15 arrives nearby within max_time, and the text is
            // reset to show the converted 25.
            value += options.last_value;
            options.text.reset(point, converter.Invoke(value));
        } else {
            options.text = prefab.play_at(point, converter.Invoke(value));
        }
        // The accumulated value is stored rather than the latest hit, so a third hit keeps adding
        // on.
        options.write(value, Core.Layer.ui.delta_time, point);
        return options.text;
    }

    public void show_message(Vector3 point, string msg, Color color) {
        text_message.play_at(point, msg, color);
    }

}

[System.Serializable]
public class TextRepeatOptions {
    [SerializeField] float max_distance;
    [SerializeField] float max_time;

    public double last_value { get; private set; }
    public Vector3 last_point { get; private set; }
    public float last_time { get; private set; }
    public FloatingText text { get; set; }

    public bool should_repeat(Vector3 point) {
        // Merging needs the text not yet pooled, the last write no more than max_time ago on
        // Core.Layer.ui.delta_time, and the new point closer than max_distance.
        return text != null && !text.is_pooled &&
            Core.Layer.ui.delta_time <= last_time + max_time &&
            (last_point - point).magnitude < max_distance;
    }

    public bool is_time() {
        return Core.Layer.ui.delta_time <= last_time + max_time;
    }

    public bool is_distance(Vector3 point) {
        return (last_point - point).magnitude < max_distance;
    }

    public void write(double value, float time, Vector3 point) {
        last_value = value;
        last_time = time;
        last_point = point;
    }
}
