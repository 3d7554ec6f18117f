/*
 * Defines the game's item assets and the runtime items built on them: achievements, timed buffs,
 * consumables with their many subtypes, and equipment. The asset classes (CreateAssetMenu) hold
 * inspector data and override build_description to cache localized text. The runtime Buff,
 * Consumable and Equipment classes wrap a model and call apply_modifier or discard_modifier on its
 * ParameterModifier list when they are enabled or activated. Consumable effects run through
 * on_cunsume overrides, and passive subtypes apply modifiers only while the player holds at least
 * one copy. Equipment keeps its rolled modifiers as serialized strings and rebuilds
 * ParameterModifier instances lazily, from a seed, the first time they are needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[CreateAssetMenu]
public class AchievmentModel : ItemModel
{
	/// <summary>
	/// Format for a mastery achievement's header, for example "Fire - 12".
	/// </summary>
	private const string mastery_format = "{0} - {1}";

	[SerializeField] private bool hidden = false;
	/// <summary>
	/// Earlier achievement in a chain; series_ready stays false until its tid is recorded in
	/// GM.data.achievements.
	/// </summary>
	[SerializeField] private AchievmentModel previous = null;
	/// <summary>
	/// Reward amount; it is written first in the bonus text and returned by get_glory.
	/// </summary>
	[SerializeField] private double glory = 1;
	/// <summary>
	/// When true, build_description takes the header from a PotentialLevelPredicate in requirements
	/// instead of from headoss.
	/// </summary>
	[SerializeField] private bool mastery_achievment = false;

	[SerializeField] private ModifierInspectorData modifiers = null;
	/// <summary>
	/// Each predicate adds a line to the description and must pass check() before the achievement
	/// can be earned.
	/// </summary>
	[SerializeField, HideInInspector] private PredicateInspectorData requirements = null;
			 
	/// <summary>
	/// Header cached by build_description and returned by get_local_name; it stays null until the
	/// description has been built.
	/// </summary>
	private string head;
	private string bonus_text;

	public bool is_hidden { get { return hidden; } }
	public double get_glory()
	{
		return glory;
	}

	/// <summary>
	/// Concatenates each requirement's description and remembers the index of the last
	/// PotentialLevelPredicate. A mastery achievement therefore needs at least one such predicate,
	/// and if there are several, the last one supplies the header.
	/// </summary>
	protected override void build_description()
	{
		string_builder.Length = 0;
		int mastery_id = -1;
		for (int i = 0; i < requirements.data.Length; i++)
		{
			requirements.data[i].append_description(string_builder);
			if (requirements.data[i] is PotentialLevelPredicate) mastery_id = i;
		}
		// The description must be read out before build_mod_description runs, because that method
		// clears the same string_builder.
		description = string_builder.ToString();
		build_mod_description();

		if (mastery_achievment)
		{
			var pred = requirements.data[mastery_id] as PotentialLevelPredicate;
			// The level is printed with "F0", so a predicate for model "Fire" at level 12.0 gives
			// the header "Fire - 12".
			head = string.Format(mastery_format, pred.get_model().get_local_name(), pred.get_level().ToString("F0"));
		}
		else
		{
			head = headoss.value;
		}
	}

	/// <summary>
	/// Builds the bonus text: the glory line first, then each modifier's description. A newline
	/// separates modifiers, with none after the last, so glory plus two modifiers gives
	/// "glory\nmod1\nmod2".
	/// </summary>
	private void build_mod_description()
	{
		string_builder.Length = 0;
		string_builder.AppendFormat(LocalController.get_string("modifiers", "glory_mod"), Numbers.write_number(glory));
		string_builder.Append("\n");
		if (modifiers.data != null)
		{
			for (int i = 0; i < modifiers.data.Length; i++)
			{
				modifiers.data[i].append_description(string_builder);
				if (i < modifiers.data.Length -1)
					string_builder.Append("\n");
			}
		}
		bonus_text = string_builder.ToString();
	}

	/// <summary>
	/// A chain can continue when there is no predecessor or when the predecessor's tid is already
	/// recorded.
	/// </summary>
	public bool series_ready()
	{
		return previous == null || GM.data.achievements.has(previous.tid);
	}

	/// <summary>
	/// Returns false for an achievement already earned; otherwise every requirement must pass. An
	/// unearned achievement with an empty requirements array returns true.
	/// </summary>
	public bool meets_the_equirements()
	{
		if (GM.data.achievements.has(tid))
			return false;

		for (int j = 0; j < requirements.data.Length; j++)
		{
			if (!requirements.data[j].check())
				return false;
		}

		return true;
	}

	public ParameterModifier[] get_modifiers()
	{
		return modifiers.data;
	}
	/// <summary>
	/// Applies every modifier and skips a null array. Nothing here records whether the modifiers
	/// are already applied, so apply and disable must be called in pairs by the caller.
	/// </summary>
	public void apply()
	{
		if (modifiers.data != null)
		{
			for (int i = 0; i < modifiers.data.Length; i++)
			{
				modifiers.data[i].apply_modifier();
			}
		}
	}

	public void disable()
	{
		if (modifiers.data != null)
		{
			for (int i = 0; i < modifiers.data.Length; i++)
			{
				modifiers.data[i].discard_modifier();
			}
		}
	}

	public string get_mod_description()
	{
		return bonus_text;
	}

	public override string get_local_name()
	{
		return head;
	}
}
/// <summary>
/// Runtime instance of a BuffModel. Only time_left is serialized; is_active is not, so a loaded
/// buff stays inactive until enable is called.
/// </summary>
[Serializable]
public class Buff : Item<BuffModel>, ICustomBehavior
{
	[SerializeField] private float time_left = 0;
	private bool is_active = false;

	/// <summary>
	/// Permanent buffs keep time_left at 0, which is harmless because is_finished ignores permanent
	/// buffs.
	/// </summary>
	public Buff(BuffModel buff_model)
	{
		_model = buff_model;
		model_name = buff_model.name;
		if (!model.is_permament)
		{
			time_left = get_time();
		}
	}

	/// <summary>
	/// Both this and can_be_updated report is_active, so a disabled buff reports itself as neither
	/// existing nor updatable.
	/// </summary>
	public bool exists { get { return is_active; } }
	public bool can_be_updated { get { return is_active; } }
    public Core.Layer timeline { get { return Core.Layer.main; } }

	/// <summary>
	/// A permanent buff never finishes, whatever time_left holds.
	/// </summary>
	public bool is_finished { get { return time_left <= 0 && !model.is_permament; } }
	/// <summary>
	/// Rounds up, so 0.2 seconds left shows as 1.
	/// </summary>
	public int seconds_left { get { return Mathf.CeilToInt(time_left); } }

	/// <summary>
	/// Duration is (minutes*60 + seconds + flat bonus) * multiplier. For example, 2 min 30 s with a
	/// flat bonus of 10 and a multiplier of 1.5 gives (120+30+10)*1.5 = 240 seconds.
	/// </summary>
	private float get_time()
	{
		return (float)((model.get_duration_minutes() * 60 + model.get_duration_seconds() + GM.buff_time_flat.value) * GM.buff_time.value);
	}

	/// <summary>
	/// reset_on_prolong, backed by the no_prolong field, replaces the remaining time instead of
	/// adding to it. With 50 s left and get_time of 240, a reset gives 240 and stacking gives 290.
	/// </summary>
	public void prolong()
	{
		if (!model.is_permament)
		{
			if (model.reset_on_prolong)
				time_left = get_time();
			else
				time_left += get_time();
		}
	}

	/// <summary>
	/// The is_active guard stops the modifiers being applied twice. Registering with Core.Updater
	/// is what makes update_frame run.
	/// </summary>
	public void enable()
	{
		if (is_active)
			return;

		var mods = model.get_modifiers();
		for (int i = 0; i < mods.Length; i++)
			mods[i].apply_modifier();

		is_active = true;
		Core.Updater.add(this);
	}

	/// <summary>
	/// Discards the modifiers and removes the buff from GM.data.buffs. The guard makes a second
	/// call do nothing.
	/// </summary>
	public void disable()
	{
		if (!is_active)
			return;

		var mods = model.get_modifiers();
		for (int i = 0; i < mods.Length; i++)
			mods[i].discard_modifier();

		is_active = false;
		GM.data.buffs.remove(this);
	}

	public void update_frame()
	{
		if (!model.is_permament)
		{
			// Counts down by the main layer's delta time and clamps at zero, then disables the
			// buff once the time is used up.
			time_left = Math.Max(0f, time_left - timeline.delta_time);
			if (is_finished)
			{
				disable();
			}
		}
	}

    public void on_pause() { }
}
[CreateAssetMenu]
public class BuffModel : ItemModel
{
	[SerializeField] private int minutes_duration = 0;
	[SerializeField] private int seconds_duration = 0;
	[SerializeField] private bool permament = false;
	/// <summary>
	/// Exposed as reset_on_prolong. When true, Buff.prolong restarts the timer instead of extending
	/// it.
	/// </summary>
	[SerializeField] private bool no_prolong = false;
	/// <summary>
	/// Exposed as restore_on_load.
	/// </summary>
	[SerializeField] private bool persistant = true;

	[SerializeField, HideInInspector] private ModifierInspectorData modifiers;

	public bool is_permament { get { return permament; } }
	public bool reset_on_prolong { get { return no_prolong; } }
	public bool restore_on_load { get { return persistant; } }

	public ParameterModifier[] get_modifiers()
	{
		return modifiers.data;
	}

	/// <summary>
	/// Joins the modifier descriptions with no separator between them.
	/// </summary>
	protected override void build_description()
	{
		string_builder.Length = 0;
		for (int i = 0; i < modifiers.data.Length; i++)
		{
			modifiers.data[i].append_description(string_builder);
		}
		description = string_builder.ToString();
	}

	public int get_duration_seconds()
	{
		return seconds_duration;
	}

	public int get_duration_minutes()
	{
		return minutes_duration;
	}
}
/// <summary>
/// Stack of a ConsumableModel held in the inventory. The count starts at 0, so is_valid stays false
/// until the count is raised.
/// </summary>
[Serializable]
public class Consumable : Item<ConsumableModel>, IInventoryItem
{
	public int count;

	public Consumable(ConsumableModel item_model) : base(item_model)
	{
		count = 0;
	}
	public override bool is_valid => base.is_valid && count > 0;

	/// <summary>
	/// Does nothing when the stack is empty or the model refuses use. For unlimited models the
	/// count is not reduced, but the effect in on_cunsume still runs on every call.
	/// </summary>
	public void consume()
	{
		if (count <= 0 || !model.can_use()) return;
		if (!model.unlimited)
			count--;

		model.on_cunsume();
	}

	public override void show_tip(GenericTooltip tip, Bounds bounds, Vector2 tip_pivot, Vector2 tip_origin)
	{
		model.show_tip(tip, bounds, tip_pivot, tip_origin);
	}

	public ItemModel get_model()
	{
		return model;
	}

    /// <summary>
    /// Consumables always appear under the consumables tab of the inventory window.
    /// </summary>
    public InventoryWindow.ShowMode get_mode()
    {
        return InventoryWindow.ShowMode.consumables;
    }
}
[CreateAssetMenu(menuName = "Consumables/Consumable")]
public class ConsumableModel : ItemModel
{
	/// <summary>
	/// Localized text. Subclasses use it as a format string with {0} filled in.
	/// </summary>
	[SerializeField] protected LocalizedString description_tag = null;
	/// <summary>
	/// When true, can_get refuses a second copy while one is already in the inventory.
	/// </summary>
	public bool is_unique = false;

	[SerializeField] protected AudioSet use_snd = null;
	[SerializeField] protected AudioSet purchase_snd = null;

	/// <summary>
	/// Only chooses which reset note appears in the tooltip.
	/// </summary>
	[SerializeField] private bool disapears_on_reset = false;

	[SerializeField] private int premium_cost = 0;
	/// <summary>
	/// When non-empty, this id makes premiom true, is returned by get_inapp_id and is matched by
	/// check_kong_key.
	/// </summary>
	[SerializeField] private string kong_id = null;
	public bool autoconsume = false;

	public bool unlimited = false;

	/// <summary>
	/// can_use also requires the game to be in a gameplay scene.
	/// </summary>
	public bool consume_by_player = true;

	public bool premiom => !string.IsNullOrEmpty(kong_id);
	protected override void build_description()
	{
		description = description_tag.value;
	}

	public virtual bool can_use()
	{
		return consume_by_player && Scenes.is_gameplay;
	}

	public virtual bool can_get()
	{
		return (!is_unique || !GM.data.inventory.has(tid));
	}

	public virtual void on_cunsume()
	{
		GM.sounds.play(use_snd);
	}

	public int get_cost()
	{
		return premium_cost;
	}

	public string get_inapp_id()
	{
		return kong_id;
	}

	public AudioSet get_purchase_snd()
	{
		return purchase_snd;
	}

	public override void show_tip(GenericTooltip tip, Bounds bounds, Vector2 tip_pivot, Vector2 tip_origin)
	{
		// Tooltip order: header, description, a reset note chosen by disapears_on_reset, then
		// display at the given bounds.
		tip.start_building(5);
		tip.add_header(get_local_name(), GM.parameters.achievment_color);
		tip.space(0.2f);
		tip.add_text(get_description(), Color.white, 2.5f, TextAlignmentOptions.Center);
		if (disapears_on_reset)
		{
			tip.space(0.1f);
			tip.add_tip(LocalController.get_string("items", "disapear_reset"));
		}
		else
		{
			tip.space(0.1f);
			tip.add_tip(LocalController.get_string("items", "stay_reset"));
		}
		tip.space(0.1f);
		tip.show_tip(bounds, tip_pivot, tip_origin);
	}

	public bool check_kong_key(string str)
	{
		return str == kong_id;
	}

	/// <summary>
	/// Hooks for items that act while held; the base versions do nothing.
	/// </summary>
	public virtual void activate_passive()
	{

	}

	public virtual void deactivate_passive()
	{

	}
}
[CreateAssetMenu(menuName = "Consumables/BeginersKit")]
public class BeginersKit : ConsumableModel
{
	[SerializeField] private SkillModel perk = null;

	/// <summary>
	/// Refuses the kit if its perk is already learned or the kit is already owned, whatever
	/// is_unique says.
	/// </summary>
	public override bool can_get()
	{
		return !GM.data.skills.has(perk.tid) && !GM.data.inventory.has(tid);
	}

	/// <summary>
	/// Plays the use sound, then teaches the perk skill through GM.learn_skill.
	/// </summary>
	public override void on_cunsume()
	{
		base.on_cunsume();
		GM.learn_skill(perk, true);
	}

	protected override void build_description()
	{
		description = "old " + perk.get_description();
	}
}
[CreateAssetMenu(menuName = "Consumables/PassiveItem")]
public class ConsumablePassive : ConsumableModel
{
	[SerializeField] private ModifierInspectorData modifiers = null;

	/// <summary>
	/// Checks the wrapper, the array and its length, so it is false for a missing or empty modifier
	/// list.
	/// </summary>
	public bool has_mods => modifiers != null && modifiers.data != null && modifiers.data.Length > 0;

	public override bool can_get()
	{
		return !GM.data.inventory.has(tid);
	}

	protected override void build_description()
	{
		// Skips rebuilding once description_built is set.
		if (description_built) return;
		string_builder.Length = 0;
		string_builder.Append(description_tag.value);
		for (int i = 0; i < modifiers.data.Length; i++)
		{
			string_builder.Append("\n");
			modifiers.data[i].append_description(string_builder);
		}
		description = string_builder.ToString();
	}

	/// <summary>
	/// Applies the modifiers only while at least one copy is in the inventory, then recalculates
	/// damage so the change takes effect. deactivate_passive has no such check and does not
	/// recalculate.
	/// </summary>
	public override void activate_passive()
	{
		if (GM.data.inventory.get_item_count(this) < 1) return;

		base.activate_passive();
		for (int i = 0; i < modifiers.data.Length; i++)
		{
			modifiers.data[i].apply_modifier();
		}
		GM.data.recalculate_damage();
	}

	public override void deactivate_passive()
	{
		for (int i = 0; i < modifiers.data.Length; i++)
		{
			modifiers.data[i].discard_modifier();
		}
	}
}
[CreateAssetMenu(menuName = "Consumables/ConsumablePerk")]
public class ConsumablePerk : ConsumableModel
{
	[SerializeField] private SkillModel perk_model = null;
	/// <summary>
	/// Not serialized, so after a reload the Skill is created again on the first activation and
	/// then reused.
	/// </summary>
	[NonSerialized] private Skill perk;
	public override bool can_get()
	{
		return !GM.data.skills.has(perk_model.tid) && !GM.data.inventory.has(tid);
	}

	protected override void build_description()
	{
		description = perk_model.get_description();
	}

	public override void activate_passive()
	{
		if (GM.data.inventory.get_item_count(this) < 1) return;

		base.activate_passive();
		// Created once and reused, so repeated activations share one Skill instance.
		if (perk == null)
			perk = new Skill(perk_model);
		perk.apply();
		GM.data.recalculate_damage();
	}

	public override void deactivate_passive()
	{
		base.deactivate_passive();
		// Only disables the perk if it was created, so deactivating before any activation does
		// nothing.
		if (perk != null)
			perk.disable();
	}

	public SkillModel get_perk()
	{
		return perk_model;
	}
}
[CreateAssetMenu(menuName = "Consumables/Emerald")]
public class Emerald : ConsumableModel
{

}
[CreateAssetMenu(menuName = "Consumables/EmeraldBag")]
public class EmeraldBag : ConsumableModel
{
	[SerializeField] private Emerald emerald = null;
	[SerializeField] private int count = 0;
	private string compiled_name;

	/// <summary>
	/// The bag's count fills both the description and the name. compiled_name stays null until this
	/// runs.
	/// </summary>
	protected override void build_description()
	{
		description = string.Format(description_tag.value, count);
		compiled_name = string.Format(headoss.value, count);
	}

	public override void on_cunsume()
	{
		base.on_cunsume();
		// Adds count emeralds to the inventory in a single call.
		GM.data.inventory.add(emerald, count);
	}

	public override string get_local_name()
	{
		return compiled_name;
	}
}
[CreateAssetMenu(menuName = "Consumables/GemBag")]
public class GemBag : ConsumableModel
{
	[SerializeField] private int gem_count = 0;
	[SerializeField] private ConsumableModel[] gems = null;

	private int desciption_gems;
	private string compiled_description;

	/// <summary>
	/// Each of the gem_count draws picks a random entry from gems, with repeats possible. With 3
	/// gems and gem_count 2, each draw picks an index from 0 to 2.
	/// </summary>
	public override void on_cunsume()
	{
		base.on_cunsume();
		for (int i = 0; i < gem_count; i++)
		{
			GM.data.inventory.add(gems[UnityEngine.Random.Range(0, gems.Length)], 1);
		}
	}

	public override string get_description()
	{
		// The cached text is rebuilt only when gem_count differs from the value last formatted,
		// which starts at 0.
		if (desciption_gems != gem_count)
		{
			desciption_gems = gem_count;
			compiled_description = string.Format(description_tag.value, Numbers.write_number(gem_count));
		}
		return compiled_description;
	}
}
[CreateAssetMenu(menuName = "Consumables/GemConverter")]
public class GemConverter : ConsumableModel
{
	public override bool can_use()
	{
		// Usable only while at least one raw ruby is held, in addition to the base conditions.
		return GM.data.inventory.raw_ruby_count > 0 && base.can_use();
	}

	public override void on_cunsume()
	{
		base.on_cunsume();
		GM.data.inventory.convert_rubies();
	}
}
[CreateAssetMenu(menuName = "Consumables/MasteryPot")]
public class MasteryPot : ConsumableModel
{
	/// <summary>
	/// Refunds the gold spent on all learned skills and masteries, then resets both. The refund is
	/// totalled before the resets because it reads the current skill and mastery state.
	/// </summary>
	public override void on_cunsume()
	{
		base.on_cunsume();
		double gold = 0;
		for (int i = 0; i < GM.models.skills.count; i++)
		{
			// Indexes run over every skill model, and get_item returns null for skills not
			// learned, which are skipped.
			Skill skill = GM.data.skills.get_item(i);
			if (skill != null)
			{
				gold += skill.get_cost();
			}
		}

		double mastery_gold = 0;

		for (int i = 0; i < GM.data.masteries.count; i++)
		{
			var mastery = GM.data.masteries.get_by_index(i);
			// Each mastery's refund is mastery_cost with 0 and its current level, at
			// Potential.cost_multiplyer.
			mastery_gold += GM.parameters.mastery_cost(mastery.get_index(), 0, mastery.get_level(), Potential.cost_multiplyer);
		}

		GM.data.gold.change_value(gold + mastery_gold);

		// After the resets, required skills are restored, filters rebuilt and damage recalculated,
		// so the interface reflects the refunded state.
		GM.data.skills.soft_reset();
		GM.data.masteries.hard_reset();
		GM.data.abilities.soft_reset();
		GM.session.ensure_required_skills();
		GM.model_filter.rebuild();
		GM.data.recalculate_damage();
		GM.scene.gui.mastery_panel.scroll(-9999);
		GM.scene.gui.ability_panel.rebuild();
	}
}
[CreateAssetMenu(menuName = "Consumables/Egg")]
public class PetEgg : ConsumableModel
{
	[SerializeField] private PetCore pet = null;
	[SerializeField] private LocalizedString locked_name = null;
	[SerializeField] private LocalizedString locked_description = null;

	private string compiled_description;

	public int pet_id => pet.id;

	private bool unlocked_description;

	private string warning;

	/// <summary>
	/// Reads as locked when no game data is loaded yet.
	/// </summary>
	public bool unlocked => GM.data == null ? false : GM.data.pets.is_unlocked(pet.id);

	protected override void build_description()
	{
		warning = LocalController.get_string("abilities", "pet_warning");
		rebuild_descrition(unlocked);
	}

	public override bool can_use()
	{
		// The pet must be unlocked and not already summoned.
		return base.can_use() && unlocked && !GM.data.pets.is_summonewd(pet.id);
	}

	public override void on_cunsume()
	{
		base.on_cunsume();
		// When a pet is already out, the warning dialog is shown with summon as its callback;
		// otherwise the pet is summoned at once.
		if (GM.data.pets.has_pet)
		{
			UI.dialog.show(warning, summon);
		}
		else
		{
			summon();
		}
	}

	private void summon()
	{
		GM.data.pets.summon(pet.id);
	}

	/// <summary>
	/// Rebuilds only when the unlock state has changed since the last build, so unlocking a pet
	/// updates the text on the next call.
	/// </summary>
	public override string get_description()
	{
		var new_desc = unlocked;
		if (new_desc != unlocked_description)
			rebuild_descrition(new_desc);
		return compiled_description;
	}

	private void rebuild_descrition(bool is_unlocked)
	{
		unlocked_description = is_unlocked;
		// Unlocked eggs format description_tag with the pet's name; locked eggs show the fixed
		// locked text.
		compiled_description = is_unlocked ? string.Format(description_tag.value, pet.get_name()) : locked_description.value;
	}

	public override string get_local_name()
	{
		return unlocked ? headoss.value : locked_name.value;
	}
}
[CreateAssetMenu(menuName = "Consumables/PremiumChest")]
public class PremiumChest : ConsumableModel
{
	[SerializeField] private DropList drop = null;
	[SerializeField] private int item_count = 0;

	public override void on_cunsume()
	{
		base.on_cunsume();
		
		// The total level is truncated to an int, and each of the item_count drops rolls its own
		// item from the drop list at that level.
		int current_level = (int)GM.data.level.get_total();
		for (int i = 0; i < item_count; i++)
		{
			GM.drop.drop_item(drop.get_dropable_item(current_level), Vector3.zero, current_level, 1);
		}
	}
}
[CreateAssetMenu(menuName = "Consumables/PremiumCoinBag")]
public class PremiumCoinBag : ConsumableModel
{
	[SerializeField] private int coin_count = 0;

	private double desciption_gold;
	private string compiled_description;

	public override void on_cunsume()
	{
		base.on_cunsume();
		// Gold paid is coin_value() times coin_count, so the amount follows the current coin
		// value.
		GM.data.gold.change_value(Numbers.coin_value() * coin_count);
	}

	public override string get_description()
	{
		// The description cache is keyed on the computed gold, so it refreshes whenever the coin
		// value changes.
		var new_desc = Numbers.coin_value() * coin_count;
		if (desciption_gold != new_desc)
		{
			desciption_gold = new_desc;
			compiled_description = string.Format(description_tag.value, Numbers.write_number(new_desc));
		}
		return compiled_description;
	}
}
[CreateAssetMenu(menuName = "Consumables/RawRuby")]
public class RawRuby : ConsumableModel { }
[CreateAssetMenu(menuName = "Consumables/Ruby")]
public class Ruby : ConsumableModel
{
	private double damage;
	private string compiled_description;

	public override string get_description()
	{
		// The shown value is the per-ruby damage times the rubies held, multiplied by 100 for
		// display. For example, 0.05 per ruby with 4 rubies gives 0.2, shown as 20.
		double new_desc = GM.damage_per_ruby.value * GM.data.inventory.rubies_cuont;
		// The null check makes the first call format even when the total is 0.
		if (damage != new_desc || compiled_description == null)
		{
			damage = new_desc;
			compiled_description = string.Format(description_tag.value, Numbers.write_number(damage * 100d));
		}
		return compiled_description;
	}
}
[CreateAssetMenu(menuName = "Consumables/Sapphire")]
public class Sapphire : ConsumableModel
{
	private double damage;
	private string compiled_description;

	public override string get_description()
	{
		// Same scheme as Ruby: the per-sapphire damage times the count, multiplied by 100 for
		// display.
		double new_desc = GM.damage_per_sapphire.value * GM.data.inventory.sapphire_count;
		if (damage != new_desc || compiled_description == null)
		{
			damage = new_desc;
			compiled_description = string.Format(description_tag.value, Numbers.write_number(damage * 100d));
		}
		return compiled_description;
	}
}
[CreateAssetMenu(menuName = "Consumables/Topaz")]
public class Topaz : ConsumableModel
{
	private double gold;
	private string compiled_description;
	public override string get_description()
	{
		// Same scheme for gold: the per-topaz gold times the topaz count, multiplied by 100 for
		// display.
		double new_desc = GM.gold_per_topaz.value * GM.data.inventory.topaz_count;
		if (gold != new_desc || compiled_description == null)
		{
			gold = new_desc;
			compiled_description = string.Format(description_tag.value, Numbers.write_number(gold * 100d));
		}
		return compiled_description;
	}
}
[Serializable]
public class Equipment : Item<EquipmentModel>, IInventoryItem
{
	/// <summary>
	/// Localization keys used by the tooltip builders.
	/// </summary>
	private const string effects = "effects";
	private const string items = "items";
	private const string group = "default";
	private const string removed_item = "remove_item";
	private const string buyout_item = "buyout_item";
	private const string equipment_level = "equipment_level";
	private const string obsolete_mod = "obsolete_mod";

	[Serializable]
	public struct ModInfo
	{
		public string name;
        public float value;

		public ModInfo(string name, float value)
		{
			this.name = name;
            this.value = value;
		}
	}

	/// <summary>
	/// -1 means not equipped; activate sets it and deactivate clears it unless asked to keep it.
	/// </summary>
	[SerializeField] private int slot_index;
	/// <summary>
	/// Feeds roll_mod_data, so the same seed and model give the same modifier strings again.
	/// </summary>
	[SerializeField] private int seed;
	[SerializeField] private int level;
	[SerializeField] private double cost;
	/// <summary>
	/// Int backing for block_autosell: 1 blocks, 0 allows.
	/// </summary>
	[SerializeField] private int l;

	/// <summary>
	/// Not serialized; ensure_modifiers rebuilds it from mod_data, and destroy clears it.
	/// </summary>
	private ParameterModifier[] modifiers;

	/// <summary>
	/// Serialized modifier data, one string per modifier, produced by EquipmentModel.roll_mod_data.
	/// </summary>
	[SerializeField] private List<string> mod_data;
	private string description;

	/// <summary>
	/// Static, so every Equipment shares one builder.
	/// </summary>
	private readonly static StringBuilder string_builder = new StringBuilder();
	private const string tier = "tier_{0}";

	/// <summary>
	/// Becomes true if any rebuilt modifier is obsolete; it stays false until ensure_modifiers has
	/// run.
	/// </summary>
	public bool has_obsolete_mods { get; private set; }

	public Equipment(EquipmentModel model, int level, int seed) : base(model)
	{
		this.level = level;
		this.seed = seed;
		slot_index = -1;
		// Cost is twice the level's coin value per modifier. A coin value of 10 with 3 modifiers
		// gives 60.
		cost = Numbers.coin_value(level) * 2 * model.get_modifiers_count();
		mod_data = model.roll_mod_data(seed);
	}

    public int slot => slot_index;
    public int mod_count => mod_data.Count;

	public bool block_autosell
	{
		get
		{
			return l != 0;
		}
		set
		{
			l = (value) ? 1 : 0;
		}
	}

    /// <summary>
    /// Builds the modifiers first, because the tooltip width is measured from the description they
    /// produce.
    /// </summary>
    public static void show_tip_removed(GenericTooltip tip, Equipment item, Bounds bounds)
	{
		item.ensure_modifiers();
		tip.start_building(tip.get_prefered_size(item.description, 2.5f, TextAlignmentOptions.Center).x);
		tip.add_text(LocalController.get_string(group, removed_item), Color.white, 2.5f, TextAlignmentOptions.Center);
		tip.space(0.2f);
		tip.add_text(LocalController.get_string(group, buyout_item), GM.parameters.tip_color, GM.parameters.tip_help_size, TextAlignmentOptions.Center);
		tip.space(0.1f);
		build_tip_body(tip, item, true);
		tip.space(0.1f);
		tip.show_tip(bounds, new Vector2(1f, 1f), new Vector2(-0.1f, 1f));
	}

	/// <summary>
	/// Expects ensure_modifiers to have run, since it reads description and has_obsolete_mods. A
	/// sold item omits the autosell and reset hints.
	/// </summary>
	public static void build_tip_body(GenericTooltip tip, Equipment item, bool is_sold = false)
	{
		tip.add_header(item.model.get_local_name(), GM.parameters.item_color);
		tip.space(0.2f);
		// The tier's enum number picks the key, so Tier.rare reads "tier_2".
		tip.add_text(LocalController.get_string(items, string.Format(tier, (int)item.model.get_tier())), Color.white, 2.5f, TextAlignmentOptions.Center);
		tip.add_text(string.Format(LocalController.get_string(items, equipment_level), item.level), Color.white, 2.5f, TextAlignmentOptions.Center);
		tip.space(0.3f);
		if (item.has_obsolete_mods)
		{
			tip.add_text(LocalController.get_string(items, obsolete_mod), GM.parameters.tip_color, GM.parameters.tip_help_size, TextAlignmentOptions.Center);
			tip.space(0.1f);
		}
		tip.add_text(LocalController.get_string(group, effects), GM.parameters.tip_color, GM.parameters.tip_help_size, TextAlignmentOptions.Center);
		tip.add_text(item.description, Color.white, 2.5f, TextAlignmentOptions.Center);
		if (!is_sold)
		{
			tip.space(0.1f);
			tip.add_tip(LocalController.get_string(items, "block_autosell_m"));
			tip.space(0.05f);
			tip.add_tip(LocalController.get_string(items, "stay_reset"));
		}
		tip.space(0.2f);
		tip.add_price(item.get_cost());
	}

    /// <summary>
    /// Joins the modifier descriptions with a newline between them and none after the last.
    /// </summary>
    private void build_description()
	{
		string_builder.Length = 0;
		for (int i = 0; i < modifiers.Length; i++)
		{
			modifiers[i].append_description(string_builder);
			if (i < modifiers.Length - 1)
			{
				string_builder.Append("\n");
			}
		}
		description = string_builder.ToString();
	}

    /// <summary>
    /// Builds the modifiers only once. Empty or missing mod_data is rolled again from the seed
    /// first. One ModData is reused for every entry, and each modifier is created at the item's
    /// level.
    /// </summary>
    private void ensure_modifiers()
    {
		if (modifiers == null)
		{			
			if (mod_data == null || mod_data.Count == 0)
			{
                mod_data = model.roll_mod_data(seed);
			}

            modifiers = new ParameterModifier[mod_data.Count];
            ParameterModifier.ModData data = new ParameterModifier.ModData();
            for (int i = 0; i < mod_data.Count; i++)
            {
                data.deserialize(mod_data[i]);
                modifiers[i] = GM.models.instantiate_mod(data, level);
                has_obsolete_mods |= modifiers[i].is_obsolete;
            }
            build_description();
		}

	}

	/// <summary>
	/// The slot is stored before the modifiers are built and applied.
	/// </summary>
	public void activate(int slot_index)
	{		
		this.slot_index = slot_index;
        ensure_modifiers();

		for (int i = 0; i < modifiers.Length; i++)
		{
			modifiers[i].apply_modifier();
		}
	}

	/// <summary>
	/// Discards the modifiers only if they were built. Passing save_slot keeps slot_index.
	/// </summary>
	public void deactivate(bool save_slot = false)
	{
		if (modifiers != null)
		{
			for (int i = 0; i < modifiers.Length; i++)
			{
				modifiers[i].discard_modifier();
			}
		}
		if (!save_slot)
			slot_index = -1;
	}

	/// <summary>
	/// Destroys the modifier objects and nulls the array, so a later ensure_modifiers builds fresh
	/// ones.
	/// </summary>
	public void destroy()
	{
		if (modifiers != null)
		{
			for (int i = 0; i < modifiers.Length; i++)
			{
				UnityEngine.Object.Destroy(modifiers[i]);
			}
			modifiers = null;
		}
	}

	public void set_cost(double cost)
	{
		this.cost = cost;
	}

	public double get_cost()
	{
		return cost;
	}

	public override void show_tip(GenericTooltip tip, Bounds bounds, Vector2 tip_pivot, Vector2 tip_origin)
	{
		ensure_modifiers();
		tip.start_building(tip.get_prefered_size(description, 2.5f, TextAlignmentOptions.Center).x);
		build_tip_body(tip, this);
		tip.space(0.1f);
		tip.show_tip(bounds, tip_pivot, tip_origin);
	}

	public ItemModel get_model()
	{
		return model;
	}

	/// <summary>
	/// Returns the value of the first modifier whose tag matches, or 0 when none does.
	/// </summary>
	public double get_mod_value(string mod_tag)
    {
		ensure_modifiers();
		for (int i = 0; i < modifiers.Length; i++)
		{
			if (modifiers[i].get_tag() == mod_tag)
			{
				return modifiers[i].modifier.value;
			}
		}
		return 0;
    }

	public int get_level()
	{
		return level;
	}

    public InventoryWindow.ShowMode get_mode()
    {
		// Offsets by one, so ring (0) maps to ShowMode 1, neck to 2 and weapon to 3.
		return (InventoryWindow.ShowMode)((int)model.get_slot() + 1);		
    }
}
[CreateAssetMenu]
public class EquipmentModel : ItemModel, IDrop
{
	/// <summary>
	/// Pool of candidate modifiers and how many distinct ones to draw from it.
	/// </summary>
	[Serializable]
	public class ItemRandomModifiers
	{
		public ParameterModifier[] modifiers;
		public int count;
	}
	/// <summary>
	/// The order matters: Equipment.get_mode adds one to these values.
	/// </summary>
	public enum SlotType
	{
		ring,
		neck,
		weapon
	}
	public enum Tier
	{
		simple,
		magic,
		rare
	}

	[SerializeField] private EquipmentDrop drop_prefab = null;
	[SerializeField] private SlotType slot = SlotType.ring;
	[SerializeField] private WeaponModel weapon_model = null;
	[SerializeField] private ParameterModifier[] bound_mods = null;
	[SerializeField] private ItemRandomModifiers random_mods = null;
	[SerializeField] private Tier tier = Tier.simple;
    [SerializeField] private bool obsolete = false;

	public WeaponModel get_weapon_model()
	{
		return weapon_model;
	}

	public Tier get_tier()
	{
		return tier;
	}

    /// <summary>
    /// Seeds the global Random, gives every bound mod a random value, then draws count distinct
    /// mods from the pool without replacement. With 4 mods and count 2, the first index is in 0..3
    /// and the second in 0..2. The count must not exceed the pool size.
    /// </summary>
    public List<Equipment.ModInfo> roll_modifiers(int seed)
	{
        UnityEngine.Random.InitState(seed);
        List<Equipment.ModInfo> result = new List<Equipment.ModInfo>(bound_mods.Length + random_mods.count);
		for (int i = 0; i < bound_mods.Length; i++)
		{
			result.Add(new Equipment.ModInfo(bound_mods[i].name, UnityEngine.Random.value));
		}

		var available_mods = new List<ParameterModifier>(random_mods.modifiers);
		for (int i = 0; i < random_mods.count; i++)
		{
			var r = UnityEngine.Random.Range(0, available_mods.Count);
			result.Add(new Equipment.ModInfo(available_mods[r].name, UnityEngine.Random.value));
			available_mods.RemoveAt(r);
		}
        // Reseeds the shared generator with the current millisecond, so later random calls do not
        // continue the seeded sequence.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        return result;
	}

    /// <summary>
    /// Uses the same seeded draw but builds ModData for each mod and returns them as serialized
    /// strings. Unlike roll_modifiers, it takes no Random.value per mod, so for one seed the two
    /// methods can pick different random mods.
    /// </summary>
    public List<string> roll_mod_data(int seed)
    {
        UnityEngine.Random.InitState(seed);
        List<string> ret = new List<string>();
		List<ParameterModifier.ModData> result = new List<ParameterModifier.ModData>(bound_mods.Length + random_mods.count);
        for (int i = 0; i < bound_mods.Length; i++)
        {
			ParameterModifier.ModData data = new ParameterModifier.ModData();
			bound_mods[i].build_data(data);
			result.Add(data);
        }

        var available_mods = new List<ParameterModifier>(random_mods.modifiers);
        for (int i = 0; i < random_mods.count; i++)
        {
            var r = UnityEngine.Random.Range(0, available_mods.Count);
            ParameterModifier.ModData data = new ParameterModifier.ModData();
			available_mods[r].build_data(data);
			result.Add(data);
            available_mods.RemoveAt(r);
        }
        for (int i = 0; i < result.Count; i++)
        {
            // The shared builder is cleared before each entry, so every string holds exactly one
            // mod.
            string_builder.Length = 0;
            result[i].serialize(string_builder);
            ret.Add(string_builder.ToString());
        }
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        return ret;
    }

    protected override void build_description()
    {
        description = "no description";
    }

    public SlotType get_slot()
    {
        return slot;
    }

    public int get_modifiers_count()
    {
		// Bound modifiers plus the number of random draws, which matches the number of entries
		// roll_mod_data returns.
		return bound_mods.Length + random_mods.count;
    }

	public bool is_obsolete()
	{
		return obsolete;
	}

	/// <summary>
	/// Each call creates a new copy of the drop prefab, set to this model and level.
	/// </summary>
	public DropableItem get_dropable_item(int level)
	{
		EquipmentDrop item = UnityEngine.Object.Instantiate(drop_prefab);
		item.set_item(this, level);
		return item;
	}

    /// <summary>
    /// Returns this model cast to T, or null if it is not a T.
    /// </summary>
    public T get_typed<T>(int level) where T : UnityEngine.Object
    {
		return this as T;
    }
}
