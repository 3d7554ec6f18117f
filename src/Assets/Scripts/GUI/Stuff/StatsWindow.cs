/*
 * Shows a scrollable list of game statistics in three modes: this run, all-time totals, and a
 * bestiary panel that replaces the list. init builds one InfoParamText row per statistic from the
 * prefab, giving each a this-run getter, a total getter and a formatter, and show resets to the
 * first mode. A mode change switches every row, counts the rows reporting has_callbacks, rebuilds
 * the grid and recomputes the scroll bounds. Each frame, Update ticks the rows and moves the grid
 * by wheel or drag within those bounds, keeping the ScrollHandle in step, and scroll_to lets the
 * handle move the grid back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatsWindow : Window, IScrollable {
	private const string info_group = "info";

	/// <summary>
	/// The int order matters because change_mod casts ints to this enum and on_mode_changed uses it
	/// as an index into mode_sprites.
	/// </summary>
	public enum Mode {
		this_run,
		total,
		bestiary,
	}

	[SerializeField] private ScrollHandle handle;
	[SerializeField] private InfoParamText prefab;
	[SerializeField] private UIGrid grid;
	[SerializeField] private Bestiary bestiary;
	[SerializeField] private GameObject stats_panel;
	[SerializeField] private UIGrid button_grid;

	/// <summary>
	/// min_scroll is the grid's local y with the list at its top, height is the visible span below
	/// it, and scroll_per_param is the space taken by one row.
	/// </summary>
	[SerializeField] private float min_scroll;
	[SerializeField] private float scroll_per_param;
	[SerializeField] private float height;
	[SerializeField] private float scroll_speed;
	[SerializeField] private BoxCollider2D mask_box;

	[SerializeField] private SpriteRenderer[] mode_sprites;
	[SerializeField] private GameObject[] buttons;

	private Mode mode;
	private int param_count;
	/// <summary>
	/// floor is where the list ends, max_scroll is the highest local y the grid may reach, and
	/// scroll_value maps that range to 0..1 for the handle.
	/// </summary>
	private float floor;
	private float max_scroll;
	private float scroll_value;
	private List<InfoParamText> all_params;
	private Vector2 last_mouse;
	private bool press_last_frame;

	public void change_mod(int m) {
		this.mode = (Mode)m;
		this.on_mode_changed();
	}

	public override void init() {
		base.init();
		this.build_stats();
		this.handle.init(this);

		// Buttons are addressed by position: index 1 stays hidden until at least one reset exists,
		// and index 2 tracks whether the inventory holds the bestiary book.
		if (GM.data.resets < 1) {
			this.buttons[1].gameObject.SetActive(false);
		}
	}

	public override void show() {
		base.show();
		// This runs after base.show, so every opening refreshes the rows and starts in this_run
		// mode.
		this.change_mod(0);
		this.buttons[2].gameObject.SetActive(GM.data.inventory.has(this.bestiary.book.tid));
		this.button_grid.rebuild();
	}

	private void build_stats() {
		this.all_params = new List<InfoParamText>();

		// A null getter leaves a row without a value for that mode; for example, i_glory only has
		// a total and i_perks only has a this-run value.
		this.add_param(StatsWindow.info_group, "i_playtime", () => GM.data.playtime.get_value(),
						() => GM.data.playtime.get_total(), Numbers.convert_time);
		this.add_param(StatsWindow.info_group, "i_glory", null,
						() => GM.data.achievements.glory, Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_masteries", () => GM.data.mastery_level.get_value(),
						() => GM.data.mastery_level.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_achievement", () => GM.data.achievements.count,
						() => GM.data.achievements.count, Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_gold", () => GM.data.gold.get_collected(), 
						() => GM.data.gold.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_coins", () => GM.data.coins.get_value(),
						() => GM.data.coins.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_items", () => GM.data.items_collected.get_value(),
						() => GM.data.items_collected.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_runes", () => GM.data.items_collected.get_value(),
						() => GM.data.items_collected.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_chests", () => GM.data.chests.get_value(),
						() => GM.data.chests.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_hits", () => GM.data.hits.get_value(),
						() => GM.data.hits.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_consecutive_hits", () => GM.data.consecutive_hits.get_value(),
						null, Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_consecutive_hits_max", () => GM.data.consecutive_hits.get_max(),
						() => GM.data.consecutive_hits.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_kills", () => GM.data.kills.get_value(),
						() => GM.data.kills.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_boss", () => GM.data.bosses.get_value(),
						() => GM.data.bosses.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_consecutive_kills", () => GM.data.consecutive_kills.get_value(),
						() => GM.data.consecutive_kills.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_level", () => GM.data.level.get_max(),
						() => GM.data.level.get_total(), Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_crit_chance", () => GM.crit_chance.value,
						null, this.write_crit_chance);
		this.add_param(StatsWindow.info_group, "i_critical_damage", () => GM.crit_damage.value,
						null, Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_coin_drop", () => GM.coin_chance.value,
						null, this.write_crit_chance);
		this.add_param(StatsWindow.info_group, "i_perks", () => GM.data.skills.count,
						null, Numbers.write_number);
		this.add_param(StatsWindow.info_group, "i_soft_resets", null,
						() => GM.data.resets, Numbers.write_number);
	}

	private void on_mode_changed() {
		if (this.mode == Mode.bestiary) {
			this.stats_panel.SetActive(false);
			this.bestiary.gameObject.SetActive(true);
		} else {
			this.stats_panel.SetActive(true);
			this.bestiary.gameObject.SetActive(false);

			this.param_count = 0;

			// Every row is switched, but only rows reporting has_callbacks are counted and
			// refreshed, so the scroll range follows the rows actually shown.
			for (int i = 0; i < this.all_params.Count; i++) {
				this.all_params[i].change_mode(this.mode);

				if (this.all_params[i].has_callbacks) {
					this.param_count++;
					this.all_params[i].update_param();
				}
			}

			this.grid.rebuild();

			// The grid snaps back to the top on every mode change.
			Vector3 pos = this.grid.transform.localPosition;
			pos.y = this.min_scroll;
			this.grid.transform.localPosition = pos;

			// Example: with min_scroll 2, height 5, scroll_per_param 0.5 and 14 rows, floor_o is
			// -3 and floor is -5, so max_scroll becomes 4 and the grid can rise 2 units; with 8
			// rows floor is -2, above floor_o, so max_scroll stays 2 and nothing scrolls.
			float floor_o = this.min_scroll - this.height;
			this.floor = this.min_scroll - this.scroll_per_param * this.param_count;
			this.max_scroll = this.min_scroll;

			if (this.floor < floor_o) {
				this.max_scroll += floor_o - this.floor;
			}

			this.scroll_value = 0f;
			this.handle.set_position(0f);
		}

		// The active mode's sprite gets the normal material and the others get greyscale; this
		// also runs for the bestiary.
		int val = (int)this.mode;

		for (int i = 0; i < this.mode_sprites.Length; i++) {
			this.mode_sprites[i].sharedMaterial = (i == val) ?
				GM.parameters.sprite_material : GM.parameters.greyscale;
		}
	}

	void Update() {
		Vector2 mouse = MainCamera.mouse;
		// The mouse is kept in this window's local space so drag deltas are measured against the
		// window, not the world.
		Vector2 local_mouse = this.transform.InverseTransformPoint(mouse);

		bool on_mask_area = this.mask_box.OverlapPoint(mouse);
		bool press = Input.GetMouseButton(0) && on_mask_area;

		if (this.mode != Mode.bestiary) {
			float dt = Time.deltaTime;

			for (int i = 0; i < this.all_params.Count; i++) {
				this.all_params[i].update_frame(dt);
			}

			// The wheel value is negated so that wheel up lowers the grid toward min_scroll, the
			// top of the list.
			float delta = -Input.mouseScrollDelta.y * this.scroll_speed;

			// A drag replaces the wheel delta only when the press also held last frame, so the
			// first frame of a press cannot jump from a stale last_mouse.
			if (press && this.press_last_frame) {
				delta = local_mouse.y - this.last_mouse.y;
			}

			if (delta != 0f) {
				Vector3 new_pos = this.grid.transform.localPosition;
				new_pos.y = Mathf.Clamp(new_pos.y + delta, this.min_scroll, this.max_scroll);

				// calculate scroll value
				this.scroll_value = this.max_scroll > this.min_scroll ? (new_pos.y - this.min_scroll) / (this.max_scroll - this.min_scroll) : 0f;

				// if user is not dragging manually
				if (!this.handle.mouse_down) {
					// scroll_value is 0 at min_scroll, 1 at max_scroll, and 0 when the list fits.
					// The handle is moved only when it is not itself being dragged, so the two
					// don't fight.
					this.handle.set_position(this.scroll_value);
				}

				this.grid.transform.localPosition = new_pos;
			}
		}

		// These are stored even in bestiary mode, so a drag starting after switching back begins
		// from fresh values.
		this.press_last_frame = press;
		this.last_mouse = local_mouse;
	}

	public void scroll_to(float value) {
		Vector3 new_pos = this.grid.transform.localPosition;
		// This is the inverse of the scroll_value mapping; Mathf.Lerp clamps value to 0..1, so the
		// grid stays within bounds.
		new_pos.y = Mathf.Lerp(this.min_scroll, this.max_scroll, value);
		this.grid.transform.localPosition = new_pos;
	}

	private string write_crit_chance(double d) {
		// P0 formats a fraction as a whole percent, so 0.25 becomes 25 %, with spacing that
		// depends on the culture.
		return d.ToString("P0");
	}

	private void add_param(string group, string tag, Func<double> this_run, Func<double> total, Func<double, string> converter) {
		// Each row is parented under the grid so that grid.rebuild lays it out.
		InfoParamText param = Instantiate<InfoParamText>(this.prefab, this.grid.transform);
		param.set_label(new LocalizedString(group, tag));

		param.set_callbacks(this_run, total, converter);
		this.all_params.Add(param);
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.green;
		// In the editor, draws green lines at the top of the list and the bottom of the visible
		// area, matching min_scroll and floor_o in on_mode_changed.
		Vector3 pos = base.transform.position;

		float floor_o = this.min_scroll - this.height;

		Gizmos.DrawLine(new Vector3(pos.x - 1f, pos.y + this.min_scroll), new Vector3(pos.x + 1f, pos.y + this.min_scroll));
		Gizmos.DrawLine(new Vector3(pos.x - 1f, pos.y + floor_o), new Vector3(pos.x + 1f, pos.y + floor_o));
	}
}
