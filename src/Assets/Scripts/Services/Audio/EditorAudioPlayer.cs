/*
 * Self-destroying sound for the editor. play adds an AudioSource, starts the clip, and records the
 * start time and the clip length divided by pitch. OnRenderObject, which also runs in edit mode,
 * destroys the whole object once real time passes that end.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class EditorAudioPlayer : MonoBehaviour {
    [SerializeField, HideInInspector] float duration;
    [SerializeField, HideInInspector] float start_time;
    [SerializeField, HideInInspector] bool playing;

    private void Awake() {
        name = "EDITOR_SOUND";
    }
    private void OnRenderObject() {
        if(playing && Time.realtimeSinceStartup > duration + start_time) {
            DestroyImmediate(gameObject);
        }
    }

    public void play(AudioClip clip, float pitch, float volume) {
        playing = true;
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;

        source.Play();
        duration = clip.length / pitch;
        start_time = Time.realtimeSinceStartup;
    }
}
