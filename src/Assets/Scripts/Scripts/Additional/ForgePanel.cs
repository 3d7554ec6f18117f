/*
 * Refreshes the inventory list and then its buttons each time the forge panel becomes active.
 */
using UnityEngine;


public class ForgePanel : MonoBehaviour
{
    [SerializeField] InventoryWindow inventory;

    void OnEnable()
    {
        inventory.update_list();
        inventory.init_buttons();
    }
}
