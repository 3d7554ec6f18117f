/*
 * Displays one mastery row: update writes index, level, damage and share into four text fields
 * with short prefixes, damage through Numbers.write_number and share to two decimals.
 */
using UnityEngine;

public class MasteryPreview : MonoBehaviour {
    [SerializeField] TMPro.TMP_Text index_field, level_field, damage_field, share_field;
    public int index, level;
    public double damage;
    public float share;
    public void update() {
        index_field.text = index.ToString();
        level_field.text = "l " + level;
        damage_field.text = "d " + Numbers.write_number(damage);
        share_field.text = "s " + share.ToString("F2");
    }

    private void OnValidate() {
    }
}
