/*
 * Shows one labelled statistic that can switch between a this-run value and a total value.
 * set_callbacks stores both getters and the formatter. change_mode picks one getter and hides the
 * row when that getter is null. update_frame then refreshes the text at the pace of update_rate,
 * and only when the value has changed.
 */
using UnityEngine;
using TMPro;
using System;

public class InfoParamText : MonoBehaviour {
    [SerializeField] LocalizedTextMeshPro label;
    [SerializeField] TMP_Text value_field;
    [SerializeField] ManualCooldown update_rate;

    Func<double> get_param;
    Func<double> this_run;
    Func<double> total;

    Func<double, string> converter;

    /// <summary>
    /// Starts at -1, so the first non-negative value always differs and gets written.
    /// </summary>
    double last_value = -1;

    public bool has_callbacks { get; private set; }

    private void OnEnable() {
        if (get_param != null && converter != null) {
            // Writes the text right away on enable, without updating last_value or restarting the
            // timer.
            value_field.text = converter(get_param());
        }
    }

    public void set_label(LocalizedString label) {
        this.label.set_string(label);
    }

    public void set_callbacks(Func<double> this_run, Func<double> total, Func<double, string> converter) {
        this.this_run = this_run;
        this.total = total;
        this.converter = converter;
    }

    public void change_mode(StatsWindow.Mode mode) {
        get_param = mode == StatsWindow.Mode.this_run ? this_run : total;
        // Until change_mode runs, get_param is null and update_frame never calls it.
        has_callbacks = get_param != null;
        gameObject.SetActive(has_callbacks);
    }

    public void update_frame(float delta) {
        update_rate.update(delta);
        if (has_callbacks && update_rate.is_ready) {
            update_param();
        }
    }

    public void update_param() {
        double v = get_param();
        if(v != last_value) {
            last_value = v;
            value_field.text = converter(v);
        }
        update_rate.start(0);
    }
}
