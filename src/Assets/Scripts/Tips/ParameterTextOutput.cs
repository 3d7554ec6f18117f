/*
 * Displays a polled numeric value as text on the UI timeline, refreshing at most once per cooldown
 * period. set_callbacks supplies the getter and formatter and must run before anything is shown.
 * Until then, update_frame only advances the cooldown and OnEnable leaves the text unchanged.
 */
using System;
using Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ParameterTextOutput : CustomBehaviour {
	
	[SerializeField] TMP_Text value_field;
	[SerializeField] ManualCooldown update_rate;

	/// <summary>
	/// Starts at -1, so the first polled value writes the text unless that value is itself -1.
	/// </summary>
	double last_value	= -1;

	bool has_callbacks;
	Func<double> get_parameter;
	Func<double, string> convert_to_text;

	public override Core.Layer timeline { get { return Core.Layer.ui; } }

	/// <summary>
	/// Refreshes immediately on enable, without touching last_value or the cooldown.
	/// </summary>
	void OnEnable () {
		if (has_callbacks)
			value_field.text = convert_to_text(get_parameter());
	}

	public void set_callbacks (Func<double> get_parameter, Func<double, string> convert_to_text) {
		this.get_parameter			= get_parameter;
		this.convert_to_text		= convert_to_text;
		has_callbacks				= true;
	}

	public override void update_frame() {
		update_rate.update(Time.deltaTime);
		if (!has_callbacks) return;
		if (!update_rate.is_ready) return;
		var value				= get_parameter();
		// The text is rebuilt only when the value changes, while the cooldown restarts on every
		// ready tick.
		if (value != last_value) {
			last_value			= value;
			value_field.text	= convert_to_text(value);
		}
		update_rate.start(0);
	}

	public void set_color (Color color) {
		value_field.color		= color;
	}
}
