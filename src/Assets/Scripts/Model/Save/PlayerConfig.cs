/*
 * Holds player settings: display toggles, three audio switches, the wave difficulty, the
 * difficulty reset mode and a mastery purchase amount. Audio switches are mirrored into AudioSet
 * and the music toggle. The difficulty selects spawn and monster speeds from GM.parameters. Both
 * resets clear only repeat_level and difficulty, so the other settings persist. restore pushes the
 * saved audio switches out to AudioSet and the music toggle again.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerConfig: IReset
{
	/// <summary>
	/// Reset modes: the death and level modes each cover one event, and diff_reset_all covers both.
	/// </summary>
	public const int diff_reset_never = 0;
	public const int diff_reset_death = 1;
	public const int diff_reset_level = 2;
	public const int diff_reset_all = 3;
	public const int max_mastery_mode = 4;

	/// <summary>
	/// Index of the music switch in audio_toggle.
	/// </summary>
	private const int music_audio = 1;

	public bool repeat_level;
	public bool show_gold_text;
	public bool show_damage_text;
	public bool show_monster_hp;
	[SerializeField] private int diff_reset_mode;

	[SerializeField]private bool[] audio_toggle;
	[SerializeField] private int difficulty;
	[SerializeField] private int mastery_mode;
	public readonly EventDispatcher on_difficulty_changed = new EventDispatcher();

	public int autosell;
	public int sell_level;
	
	/// <summary>
	/// mastery_mode indexes this array, and get_mastery_mode returns the entry at that index.
	/// </summary>
	private int[] mastery_purchase_count = { 1, 10, 25, 100, int.MaxValue };
	/// <summary>
	/// audio_toggle is created before the loop because toggle_audio writes into it. Each switch is
	/// turned on and pushed to AudioSet, and the music switch also reaches GM.sounds.
	/// </summary>
	public PlayerConfig()
	{
		reset();
		show_damage_text = true;
		show_gold_text = true;
		show_monster_hp = false;
		diff_reset_mode = diff_reset_all;
		mastery_mode = 0;
		audio_toggle = new bool[3];
		for (int i = 0; i < audio_toggle.Length; i++)
		{
			toggle_audio(i, true);
		}
	}

	public void toggle_audio(int audio_type, bool toggle)
	{
		audio_toggle[audio_type] = toggle;
		AudioSet.audio_toggles[audio_type] = toggle;

		if (audio_type == music_audio)
			GM.sounds.toggle_music(audio_toggle[music_audio]);
	}

	public void toggle_audio(int audio_type)
	{
		toggle_audio(audio_type, !audio_toggle[audio_type]);
	}

	/// <summary>
	/// Cycles 0, 1, 2, 3 and back to 0.
	/// </summary>
	public void change_diff_reset_mode()
	{
		diff_reset_mode++;
		if (diff_reset_mode > diff_reset_all)
			diff_reset_mode = diff_reset_never;
	}

	public bool reset_difficulty_on_death() => diff_reset_mode == diff_reset_death || diff_reset_mode == diff_reset_all;
	
	public bool reset_difficulty_on_level() => diff_reset_mode == diff_reset_level || diff_reset_mode == diff_reset_all;

	public int get_diff_reset_mode() => diff_reset_mode;

	public void restore()
	{
		for (int i = 0; i < audio_toggle.Length; i++)
		{
			toggle_audio(i, audio_toggle[i]);
		}
	}

	public void reset()
	{
		repeat_level = false;
		difficulty = 0;
	}
	
	/// <summary>
	/// Steps difficulty through 0, 1, 2 via Matan.modul and notifies listeners. difficulty indexes
	/// wave_speed and monster_speed, so both need at least three entries.
	/// </summary>
	public void next_wave_mode()
	{
		difficulty = Matan.modul(difficulty + 1, 3);
		on_difficulty_changed.dispatch();
	}

	public void reset_difficulty()
	{
		difficulty = 0;
		on_difficulty_changed.dispatch();
	}

	public float get_spawn_speed() => GM.parameters.wave_speed[difficulty];
	
	public float get_monster_speed() => GM.parameters.monster_speed[difficulty];
	
	public int get_difficulty() => difficulty;

	/// <summary>
	/// Steps one mode forward or back, wrapped by Matan.modul over the length of
	/// mastery_purchase_count.
	/// </summary>
	public void toggle_mastery_mode(bool forward)
	{
		int i = forward ? 1 : -1;
		mastery_mode = Matan.modul(mastery_mode + i, mastery_purchase_count.Length);
	}
	
	/// <summary>
	/// Clamps instead of wrapping: 7 becomes 4, and -2 becomes 0.
	/// </summary>
	public void set_mastery_mode(int mode)
	{
		mastery_mode = Mathf.Clamp(mode, 0, mastery_purchase_count.Length - 1);
	}
	
	public int get_mastery_mode() => mastery_purchase_count[mastery_mode];

	public void soft_reset()
	{
		reset();
	}

	public void hard_reset()
	{
		reset();
	}
}
