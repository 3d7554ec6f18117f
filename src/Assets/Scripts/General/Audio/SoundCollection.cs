/*
 * Central sound player: music runs on one fixed AudioSource, and one-shot effects use a stack of
 * RecycledSource objects created on demand. play(AudioSet) applies the set's cooldown and toggle
 * check, picks a random preset and passes its clip, pitch and volume to play(AudioClip), which
 * pops or creates a source, activates it and plays. Scene loads start music in gameplay and stop
 * it elsewhere, and scene unloads empty the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundCollection : MonoBehaviour {

    [SerializeField] AudioSource source = default;
    [SerializeField] float music_volume = 0.5f;
    [SerializeField] AudioSet hits = default, crit_hits = default, coins = default, level_up = default, hero_hit = default, poof = default;

    Stack<RecycledSource> pool;

    private void Awake() {
        pool = new Stack<RecycledSource>(10);
        stop_music();
        SceneManager.sceneUnloaded += on_scene_unloaded;
        SceneManager.sceneLoaded += on_scene_loaded;
    }
    private void OnDestroy() {
        SceneManager.sceneUnloaded -= on_scene_unloaded;
        SceneManager.sceneLoaded -= on_scene_loaded;
    }

    public void play_hit(bool critical) { play(critical ? crit_hits : hits); }
    public void play_coins() { play(coins); }
    public void play_level_up() { play(level_up); }
    public void play_poof() { play(poof); }
    public void play_hero_hit() { play(hero_hit); }

    public void toggle_music(bool value) {
        // Muting lowers the volume to a tiny value instead of stopping, so the track keeps
        // playing.
        source.volume = value ? music_volume : 0.000001f;
    }
    public void stop_music() {
        source.Stop();
    }
    public void start_music() {
        if (source.enabled) {
            source.Play();
        }
    }

    public void play(AudioClip clip, float pitch = 1, float volume = 1) {
        var item = find_source();
        item.gameObject.SetActive(true);
        item.audio_source.volume = volume;
        item.audio_source.pitch = pitch;
        item.play(clip);
    }

    public void play(AudioSet set) {
        if(set == null || !set.can_use) { return; }
        set.start_cooldown();
        var preset = set.get_clip();
        play(preset.get_clip(), preset.get_pitch(), preset.get_volume());
    }

    /// <summary>
    /// A new source is not pushed here; it enters the pool only when its clip finishes.
    /// </summary>
    RecycledSource find_source() {
        if (pool.Count == 0) {
            var source_go = new GameObject("sound");
            var _source = source_go.AddComponent<AudioSource>();
            var recycled = source_go.AddComponent<RecycledSource>();
            recycled.init(_source, pool);
            return recycled;
        }
        else {
            return pool.Pop();
        }
    }

    void on_scene_loaded(Scene scene, LoadSceneMode mode) {
        if (Scenes.is_gameplay) {
            start_music();
        } else {
            stop_music();
        }
    }

    /// <summary>
    /// Emptying the pool on unload makes later plays create fresh sources instead of reusing ones
    /// tied to the unloaded scene.
    /// </summary>
    void on_scene_unloaded(Scene scene) {
        if (pool != null)
            pool.Clear();
    }
}
