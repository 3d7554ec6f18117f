/*
 * Manages loading and saving GM.data through a SaveApi. load() hands the raw save to start(),
 * which deserializes it and overwrites GM.data in apply_data. Any failure goes to
 * handle_corrupted_data, which restores the last good JSON backup or starts a new game. is_valid
 * gates every save, so data that failed to load is not written back. A real-time timer drives
 * autosave, and the last gameplay or outside scene is recorded for the next load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class GameSession
{
    /// <summary>
    /// Seconds of real time after the last save before need_autosave turns true. GM.update_frame
    /// polls it every frame.
    /// </summary>
    private const float autosave_time = 40;
    public static bool save_enabled = true;

    /// <summary>
    /// Set only after a successful apply or a new game. While it is false, save() returns without
    /// writing.
    /// </summary>
    public bool is_valid;
    /// <summary>
    /// JSON snapshot of GM.data taken when it was last known good; used to restore after a failed
    /// load.
    /// </summary>
    public string backup;
    public SaveApi save_api;
    public SkillModel[] required_skills;
    public SkillModel[] new_game_skills;

    private float last_save_time;

    public GameSession(PlayerSave data, SaveApi save_api)
    {
        this.save_api = save_api;
        // The timer starts at construction, so the first autosave comes 40 seconds later.
        last_save_time = Time.realtimeSinceStartup;

        save_api.on_load_failed.add(handle_corrupted_data);
        Scenes.on_load.add(on_scene_loaded);
    }

    public bool need_autosave
    {
        get
        {
            return Time.realtimeSinceStartup > last_save_time + autosave_time;
        }
    }

    /// <summary>
    /// Data is signed just before writing, so the signature covers the saved state. The timer
    /// restarts even if the write later fails.
    /// </summary>
    public void save()
    {
        if (!save_enabled || !is_valid)
        {
            return;
        }
        Services.submit_stats(GM.data);
        last_save_time = Time.realtimeSinceStartup;
        GM.data.sign();
        save_api.save(GM.data);
    }

    public void load()
    {
        save_api.load(start);
    }

    public void soft_reset()
    {
        // Analytics values are read before soft_reset clears them.
        var custom_event = new Dictionary<string, object>
        {
            {"resets", GM.data.resets},
            {"rubies", GM.data.inventory.rubies_cuont},
            {"new_rubies", GM.data.calculate_mastery_rubies() + GM.data.inventory.raw_ruby_count},
            {"level", GM.data.level.get_max()},
            {"playtime", Numbers.convert_time_units(GM.data.playtime.get_value())},
            {"total_playtime", Numbers.convert_time_units(GM.data.playtime.get_total())},
        };
        AnalyticsEvent.GameOver(null, custom_event);

        GM.data.soft_reset();
        ensure_required_skills();
        GM.data.inventory.restore();
        GM.data.recalculate_damage();
        Scenes.load_outside();
    }

    /// <summary>
    /// Silently learns any required skill that is missing, then makes sure a weapon ability exists.
    /// </summary>
    public void ensure_required_skills()
    {
        for (int i = 0; i < required_skills.Length; i++)
        {
            var item = required_skills[i];
            if (!GM.data.skills.has(item.tid))
            {
                GM.learn_skill(item, false);
            }
        }
        GM.data.abilities.ensure_weapon();
    }

    /// <summary>
    /// Hard-resets the data, then learns the required and new-game skills. If a mastery exists at
    /// index 0, it is set to level 0. It marks the data valid and snapshots it as the backup before
    /// loading gameplay.
    /// </summary>
    public void start_new_game()
    {
        if (Scenes.is_gameplay)
        {
            GM.scene.gui.lock_screen();
        }
        GM.data.hard_reset();
        ensure_required_skills();
        for (int i = 0; i < new_game_skills.Length; i++)
        {
            GM.learn_skill(new_game_skills[i]);
        }
        var prestige = GM.data.masteries.get_by_index(0);
        if (prestige != null)
        {
            prestige.set_level(0);
        }
        GM.data.recalculate_damage();

        is_valid = true;
        backup = JsonUtility.ToJson(GM.data);
        GM.model_filter.rebuild();
        Scenes.load_gameplay();
    }

    /// <summary>
    /// Snapshots the current data first, but only if it is valid, so a failed load can fall back to
    /// it.
    /// </summary>
    public void start(string str)
    {
        if (is_valid)
        {
            backup = JsonUtility.ToJson(GM.data);
        }
        try
        {
            if (!string.IsNullOrEmpty(str))
            {
                str = Services.save_api.deserialize(str);
                apply_data(str);
            }
            else
            {
                handle_corrupted_data("no save data to unpack");
            }
        }
        catch (Exception)
        {
            handle_corrupted_data("save data unpack error");
        }
    }

    /// <summary>
    /// Hard-resets before FromJsonOverwrite so fields missing from the JSON keep reset values, not
    /// stale ones.
    /// </summary>
    private void apply_data(string str)
    {
        try
        {
            if (!string.IsNullOrEmpty(str))
            {
                GM.data.hard_reset();
                JsonUtility.FromJsonOverwrite(str, GM.data);
                GM.data.restore_data();
                on_inventory_ckeck();
                is_valid = true;
            }
            else
            {
                handle_corrupted_data("no save data to parse");
            }
        }
        catch (Exception ex)
        {
            handle_corrupted_data("save data parse error " + ex);
        }
    }

    /// <summary>
    /// If data was valid, it clears is_valid and reapplies the backup. If that also fails, this
    /// runs again with is_valid false and starts a new game, so only one backup attempt is made.
    /// </summary>
    private void handle_corrupted_data(string error_message)
    {
        Debug.LogError(error_message);
        if (is_valid)
        {
            is_valid = false;
            apply_data(backup);
        }
        else
        {
            start_new_game();
        }
    }

    /// <summary>
    /// Records the scene index only for gameplay and outside scenes, so the next load can return
    /// there.
    /// </summary>
    private void on_scene_loaded(int scene_index)
    {
        if (Scenes.is_gameplay || Scenes.is_outside)
        {
            GM.data.scene = scene_index;
        }
    }

    /// <summary>
    /// Items default to null and are passed on unchanged. The saved scene decides the destination:
    /// outside, otherwise gameplay.
    /// </summary>
    private void on_inventory_ckeck(List<InAppItem> items = null)
    {
        Services.in_app.use_inventory_items(items);
        GM.model_filter.rebuild();
        ensure_required_skills();
        switch (GM.data.scene)
        {
        case Scenes.outside:
            Scenes.load_outside();
            break;
        default:
            Scenes.load_gameplay();
            break;
        }
    }
}
