/*
 * Plays the assigned AudioSource on each enable, but only if its category's toggle in
 * AudioSet.audio_toggles is on.
 */
using UnityEngine;

public class SourceWarper : MonoBehaviour
{
    [SerializeField] AudioSource source;
    [SerializeField] AudioSet.SoundType sound_type;
    private void OnEnable() {
        if (AudioSet.audio_toggles[(int)sound_type])
            source.Play();
    }
}
