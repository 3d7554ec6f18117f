/*
 * Shows game notifications one at a time through a single MessageButton. add displays a message at
 * once when the button is hidden, and otherwise appends it to a list. When the button hides itself
 * it raises on_disable, which shows the oldest queued message. Each entry stores only a type and a
 * model index, which show_button resolves to a localized header, a model, a colour and a sound.
 * Each game-saved event from the save service also adds a save message.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageQueue : GUIElement, IOnSceneUnload {
    public enum Type { achievment, skill_learned, skill_unlocked, ability, mastery, save, item_added, equipment_added }

    /// <summary>
    /// A pending message: the type picks the model table and text, and model_index indexes that
    /// table. Save messages ignore the index.
    /// </summary>
    private struct MessageData {
        public Type message_type;
        public int model_index;

        public MessageData(Type message_type, int model_index) {
            this.message_type = message_type;
            this.model_index = model_index;
        }
    }

    [SerializeField] MessageButton button;
    [SerializeField] float max_show_time = 3;
    [SerializeField] float min_show_time = 1;

    [SerializeField] int achievment_coins;

    [SerializeField] LocalizedString achievment_msg;
    [SerializeField] LocalizedString abilities_msg;
    [SerializeField] LocalizedString skill_msg;
    [SerializeField] LocalizedString skill_av_msg;
    [SerializeField] LocalizedString mastery_msg;
    [SerializeField] LocalizedString item_msg;
    [SerializeField] LocalizedString save_msg;

    [SerializeField] private AudioSet achivement_snd;
    [SerializeField] private AudioSet perk_snd;
    [SerializeField] private AudioSet ability_snd;
    [SerializeField] private AudioSet mastery_snd;

    List<MessageData> queue = new List<MessageData>();

    public void unload() {
        Services.save_api.on_game_saved.remove(on_save);
    }

    public override void init() {
        base.init();
        Services.save_api.on_game_saved.add(on_save);
        Scenes.to_unload.Add(this);
        // Chains the queue to the button, so every hide brings up the next message.
        button.on_disable.add(show_next);
        button.gameObject.SetActive(false);
    }

    void on_save(bool is_local) {
        add(Type.save, 0);
    }

    public void add(Type type, int index) {
        if (!button.gameObject.activeSelf) {
            show_button(new MessageData(type, index));
        } else {
            queue.Add(new MessageData(type, index));
        }
    }

    void show_button(MessageData data) {
        // Show time shrinks when a backlog builds. For example, with three queued, show_next
        // removes one and two remain, so the message stays for min_show_time; with fewer than two
        // waiting it stays for max_show_time.
        var t = queue.Count >= 2 ? min_show_time : max_show_time;
        if (data.message_type == Type.achievment) {
            button.show(achievment_msg.value, GM.models.achievments[data.model_index], GameParams.instance.achievment_color, achivement_snd, t);
                
        } else if (data.message_type == Type.skill_learned) {
            button.show(skill_msg.value, GM.models.skills[data.model_index], GameParams.instance.skill_color, perk_snd, t);

        } else if (data.message_type == Type.skill_unlocked) {
            button.show(skill_av_msg.value, GM.models.skills[data.model_index], GameParams.instance.skill_color, perk_snd, t);

        } else if (data.message_type == Type.ability) {
            button.show(abilities_msg.value, GM.models.abilities[data.model_index], GameParams.instance.ability_color, ability_snd, t);

        } else if (data.message_type == Type.mastery) {
            button.show(mastery_msg.value, GM.models.masteries[data.model_index], GameParams.instance.mastery_color, mastery_snd, t);

        } else if (data.message_type == Type.item_added) {
            button.show(item_msg.value, GM.models.consumables[data.model_index], GameParams.instance.item_color, perk_snd, t);

        } else if (data.message_type == Type.equipment_added) {
            button.show(item_msg.value, GM.models.equipment[data.model_index], GameParams.instance.item_color, perk_snd, t);

        } else if (data.message_type == Type.save) {
            // Save messages use the save icon and white text, and pass no sound.
            button.show_save(save_msg.value, Color.white, null, t);
        }
    }

    void show_next() {
        if (queue.Count > 0) {
            // First in, first out: the oldest message is shown next.
            var data = queue[0];
            queue.RemoveAt(0);
            show_button(data);
        }
    }
}
