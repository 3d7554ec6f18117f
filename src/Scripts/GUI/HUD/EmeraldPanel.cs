/*
 * Shows the emerald count from the inventory, formatted with Numbers.write_number.
 */
using TMPro;

public class EmeraldPanel : ParameterTextOutput {
    void Start() {
        set_callbacks(get_parameter, Numbers.write_number);
    }

    double get_parameter() {
        return GM.data.inventory.emerald_count;
    }
}
