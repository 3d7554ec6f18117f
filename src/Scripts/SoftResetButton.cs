/*
 * Soft reset panel. On enable it shows the escape message if the soft_reset_unlock skill or the
 * dungeon_key item is owned, and the lock message otherwise, and fills the ruby texts with the raw
 * ruby count and the mastery ruby total. soft_reset hides the panel, then calls the session's soft
 * reset.
 */
using UnityEngine;

public class SoftResetButton : MonoBehaviour
{
    #region Editor

    [SerializeField] TMPro.TMP_Text ruby_raw_text;
    [SerializeField] TMPro.TMP_Text ruby_masteries_text;

    [SerializeField] LocalizedString rubies_from_raw_msg;
    [SerializeField] LocalizedString rubies_masteries_msg;

    [SerializeField] GameObject lock_message;
    [SerializeField] GameObject escape_message;

    #endregion

    void OnEnable()
    {
        // Models are looked up by name on every enable.
        int hard_reset_key = GM.models.get_model("dungeon_key").tid;
        int soft_reset_key = GM.models.get_model("soft_reset_unlock").tid;

        // Exactly one of the two messages is active.
        toggle_gates(GM.data.skills.has(soft_reset_key) || GM.data.inventory.has(hard_reset_key));

        ruby_raw_text.text = string.Format(rubies_from_raw_msg.value, GM.data.inventory.raw_ruby_count);
        ruby_masteries_text.text = string.Format(rubies_masteries_msg.value,
            GM.data.calculate_mastery_rubies());
    }

    void toggle_gates(bool t)
    {
        escape_message.SetActive(t);
        lock_message.SetActive(!t);
    }

    public void soft_reset()
    {
        gameObject.SetActive(false);

        GM.session.soft_reset();
    }

    #region Private

    bool reset_enabled()
    {
        return GM.data.skills.has(GM.parameters.soft_reset_perk.tid);
    }

    #endregion
}
