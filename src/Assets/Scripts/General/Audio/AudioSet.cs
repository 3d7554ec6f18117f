/*
 * Asset holding clip presets for one sound category. can_use is true only after more than 0.1 s of
 * real time since start_cooldown and while the category's entry in the shared audio_toggles array
 * (sfx, music, special) is on. get_clip returns a random preset.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu()]
public class AudioSet : ScriptableObject {
    [SerializeField] SoundType sound_type = SoundType.sfx;
    [SerializeField] AudioClipPreset[] clips;
    public static readonly bool[] audio_toggles = new bool[] { true, true, true };

    [SerializeField] float distance = 100;

    const float cooldown = 0.1f;
    float last_use;

    public bool can_use { get { return last_use + cooldown < Time.realtimeSinceStartup && audio_toggles[(int)sound_type]; } }

    private void OnEnable() {
        last_use = float.MinValue;
    }
    public void start_cooldown() {
        last_use = Time.realtimeSinceStartup;
    }
    public float get_distance() {
        return distance;
    }

    public AudioClipPreset get_clip() {
        return clips[Random.Range(0, clips.Length)];
    }

    public enum SoundType { sfx, music, special }
}
