/*
 * Tooltip listing gold collected, coins collected and gold per coin. rebuild sets the fixed
 * Russian labels, and show fills in the three values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinTooltip : Tooltip {
	[SerializeField]
	TMP_Text gold_total;
	[SerializeField]
	TMP_Text gold_total_value;
	[SerializeField]
	TMP_Text coins;
	[SerializeField]
	TMP_Text coins_value;
	[SerializeField]
	TMP_Text gold_per_coin;
	[SerializeField]
	TMP_Text gold_per_coin__value;

	public override void init () {
		base.init();
		rebuild();
	}

	public override void rebuild () {
		gold_total.text = "Всего:";
		coins.text = "Собрано монет:";
		gold_per_coin.text = "Золото с монеты:";
	}

	/// <summary>
	/// Values are read only when the tooltip opens, so they do not update while it stays open.
	/// </summary>
	public override void show () {
		base.show();
		gold_total_value.text = Numbers.write_number(GM.data.gold.get_collected());
		coins_value.text = Numbers.write_number(GM.data.coins.get_value());
		gold_per_coin__value.text = Numbers.write_number(Numbers.coin_value());
	}
}
