/*
 * One skill slot in a purchase grid: set_skill binds it to a skill model by index and draws its
 * icon and border, and clear unbinds it by setting the index to -1. Lock state greys both
 * renderers when the skill is neither owned nor affordable, or when it has a mastery and no
 * mastery slot is free. Without a collider, the lock is rechecked every Update. TouchControls
 * events show the tooltip on select, hide it on deselect, and attempt a purchase on click.
 */
using TMPro;
using UnityEngine;

public class SkillButton : MonoBehaviour {
   
	[SerializeField]
	public TouchControls	controls;
	[SerializeField]
	BoundedIcon		icon;
	[SerializeField]
	BoundedIcon		border;
	[SerializeField]
	UIBounds		self;
	[SerializeField]
	AudioSet		buy_snd;

	//------------------------------------------------------------------------
	[SerializeField]
	bool			uses_collider;
	//------------------------------------------------------------------------

	const string	SHINE				= "shine";

	[SerializeField]
	Vector2			tooltip_pivot;
	[SerializeField]
	Vector2			tooltip_origin;

	int				on_enter_index;
	bool			is_locked;

	/// <summary>
	/// -1 means no skill is bound; Update, try_purchase, on_select and on_click skip their work in
	/// that state.
	/// </summary>
	public int		index {
		get;
		private set;
	}

	public bool	is_enabled {
		get;
		private set;
	}

	/// <summary>
	/// The index is reset before the handlers are added, so events arriving before set_skill are
	/// ignored.
	/// </summary>
	void Awake () {
		index							= -1;
		controls.on_select.add			(on_select);
		controls.on_diselect.add		(on_diselect);
		controls.on_click.add			(on_click);
    }

	void Update () {
		if (!uses_collider && index > -1)
			check_for_lock				();
    }

	/// <summary>
	/// Materials are swapped only when the predicate disagrees with is_locked, so nothing is
	/// reassigned on frames with no change.
	/// </summary>
	public void check_for_lock() {
		if (is_locked) {
			if (!lock_predicate()) {
				unlock_skill();
			}
		}
		else {
			if (lock_predicate()) {
				lock_skill();
			}
		}
	}

	/// <summary>
	/// Locks when the skill is neither owned nor affordable; a mastery skill is also locked
	/// whenever no mastery slot is free. For example, with cost 100, gold 60 and the skill not
	/// owned, it is locked; with gold 120 it is unlocked unless a mastery slot is required and none
	/// is free.
	/// </summary>
	bool lock_predicate() {
		var model = GM.models.skills[index];
		var predicate = !GM.data.skills.has(model.tid) && GM.data.gold.get_value() < model.get_cost();
		if (model.has_mastery) {
			predicate |= !GM.data.masteries.has_free_slot;
		}
		return predicate;
	}

	public void set_tooltip_pivots(Vector2 tooltip_pivot, Vector2 tooltip_origin) {
		this.tooltip_pivot				= tooltip_pivot;
		this.tooltip_origin				= tooltip_origin;
    }

	/// <summary>
	/// Unlocks first so that check_for_lock starts from the unlocked state and greys the slot only
	/// if the predicate holds.
	/// </summary>
	public void set_skill(int skill_index) {
		toggle_renderer			(true);
		index							= skill_index;
		var model						= GM.models.skills[index];
		icon.set_icon					(model.get_icon(), model.get_border_padding());
		border.set_icon					(model.get_border());
		unlock_skill					();
		check_for_lock					();
	}

	/// <summary>
	/// Both renderers take shared materials from GameParams, so locking and unlocking swap material
	/// references rather than editing a material.
	/// </summary>
	public void lock_skill () {
		is_locked			= true;
		icon.get_renderer().sharedMaterial	= GameParams.instance.greyscale;
		border.get_renderer().sharedMaterial = GameParams.instance.greyscale;
	}

	public void unlock_skill () {
		is_locked			= false;
		icon.get_renderer().sharedMaterial	= GameParams.instance.sprite_material;
		border.get_renderer().sharedMaterial	= GameParams.instance.sprite_material;
	}

    /// <summary>
    /// The icon is drawn one sorting order above the border so that it stays on top.
    /// </summary>
    public void set_sorting_order (int order) {
		border.get_renderer().sortingOrder	= order;
		icon.get_renderer  ().sortingOrder	= order+1;
	}

	void disable () {
		UI.tip.hide			();
	}

	public void clear () {
		index							= -1;
		toggle_renderer					(false);
	}

	/// <summary>
	/// Only the renderers are toggled; the GameObject stays active, so the controls and Update keep
	/// running.
	/// </summary>
	public void toggle_renderer (bool t) {
		is_enabled							= t;
		border.get_renderer().enabled		= t;
		icon.get_renderer  ().enabled		= t;
	}

	/// <summary>
	/// Does nothing while the slot is locked or unbound; an already-owned skill just hides the tip.
	/// With GM.free_perks an unaffordable skill is still bought, and its cost is still deducted.
	/// </summary>
	public void try_purchase() {
		if (is_locked || index < 0) return;
		var model						= GM.models.skills[index];
		if (GM.data.skills.has(index)) {
			disable						();
			return;
		}

		if (GM.data.gold.get_value() >= model.get_cost() || GM.free_perks) {
			GM.data.gold.change_value	(-model.get_cost());
			GM.learn_skill				(model, true);
			GM.sounds.play				(buy_snd);
			controls.reset				();
			disable						();
		}
	}

	/// <summary>
	/// Unlike lock_predicate, this ignores ownership and mastery slots and compares only the cost
	/// against gold.
	/// </summary>
	public bool can_purchase () {
		var model						= GM.models.skills[index];
		return model != null && model.get_cost() <= GM.data.gold.get_value();
	}

	void on_select () {
		if (index < 0) {
			return;
		}
		on_enter_index					= index;
		Skill.show_tip					(UI.tip, GM.models.skills[index]
										, icon.bounds
										, !GM.data.skills.has(index)
										, tooltip_origin
										, tooltip_pivot
		);
	}

	void on_diselect () {
		UI.tip.hide();
	}

	/// <summary>
	/// Clicks on owned skills do nothing; try_purchase re-checks the lock and affordability.
	/// </summary>
	public void on_click() {
		if (index > -1) {
			if (!GM.data.skills.has(index))
				try_purchase();
		}
	}

	public TouchControls get_controls () {
		return controls;
	}
}
