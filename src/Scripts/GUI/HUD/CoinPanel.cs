/*
 * Shows the current gold value, formatted as a cost by Numbers.convert_cost.
 */
using TMPro;

public class CoinPanel : ParameterTextOutput {
    void Start() {
        set_callbacks(get_parameter, Numbers.convert_cost);
    }

    double get_parameter() {
        return GM.data.gold.get_value();
    }
}
