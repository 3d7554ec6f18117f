/*
 * Pooled one-shot player: play starts a clip and schedules return_to_pool after length divided by
 * pitch, so a 2 s clip at pitch 2 returns after 1 s. return_to_pool clears the clip, deactivates
 * the object and pushes it back onto the shared stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecycledSource : MonoBehaviour {
    public AudioSource audio_source;

    Stack<RecycledSource> pool;

    public void init(AudioSource source, Stack<RecycledSource> pool) {
        audio_source = source;
        this.pool = pool;
    }

    public void play(AudioClip clip) {
        audio_source.clip = clip;
        audio_source.Play();
        Invoke("return_to_pool", clip.length / audio_source.pitch);
    }
    void return_to_pool() {
        audio_source.clip = null;
        gameObject.SetActive(false);

        pool.Push(this);
    }
}
