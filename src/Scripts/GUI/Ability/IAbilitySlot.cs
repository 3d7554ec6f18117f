using UnityEngine;

public interface IAbilitySlot {
    Bounds get_bounds();
    GameObject get_object();
    int get_slot_index();
}
