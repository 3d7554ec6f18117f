/*
 * Shows the achievements glory value, formatted with Numbers.write_number.
 */
using TMPro;

public class GloryPanel : ParameterTextOutput {
    void Start() {
        set_callbacks(get_parameter, Numbers.write_number);
    }

    double get_parameter() {
        return GM.data.achievements.glory;
    }
}
