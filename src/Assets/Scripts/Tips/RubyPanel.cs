/*
 * Shows the inventory's ruby count, formatted by Numbers.write_number, through the polling base
 * class.
 */
using UnityEngine;

public class RubyPanel : ParameterTextOutput {

    void Start () {
		set_callbacks(get_parameter, Numbers.write_number);
	}

	double get_parameter () {
		return GM.data.inventory.rubies_cuont;
	}
}
