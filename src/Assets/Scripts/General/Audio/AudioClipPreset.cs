/*
 * Serializable bundle of a clip with its pitch and volume, both defaulting to 1, exposed read-only
 * through getters.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipPreset
{
    [SerializeField] AudioClip clip;
    [SerializeField] float pitch = 1;
    [SerializeField] float volume = 1;

    public AudioClip get_clip()
    {
        return clip;
    }

    public float get_pitch()
    {
        return pitch;
    }

    public float get_volume()
    {
        return volume;
    }
}
