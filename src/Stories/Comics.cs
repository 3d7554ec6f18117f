/*
 * Plays a comic strip of child ComicsFrame objects while the main layer is paused. init collects
 * the frames, sets sorting order by index and hides everything. show stops music and schedules the
 * first frame after 1 s. Each frame's completion callback advances to the next, a click skips
 * ahead, and Escape or Space ends early. hide unpauses, restarts music if play_music is set and
 * raises on_end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Comics : MonoBehaviour {

    [SerializeField] SpriteRenderer back;
    [SerializeField] bool show_on_start;
    [SerializeField] ComicsFrame[] frames;
    [SerializeField] UnityEvent on_end;
    [SerializeField] bool play_music;

    List<ComicsFrame> active_frames;
    int next_frame;

    private void Start() {
        if (show_on_start) {
            init();
            show();
        }
    }

    public void init() {
        collect();
        for (int i = 0; i < frames.Length; i++) {
            frames[i].set_order(i);
            frames[i].gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }


    public void show() {
        for (int i = 0; i < frames.Length; i++) {
            frames[i].gameObject.SetActive(false);
        }
        Core.Layer.main.pause(true);
        if(GM.sounds != null)
            GM.sounds.stop_music();
        back.enabled = true;
        gameObject.SetActive(true);
        active_frames = new List<ComicsFrame>();
        next_frame = 0;
        Invoke("show_next", 1);
    }
    public void hide() {
        // Cancels any pending show_next invoke, so it cannot reopen frames after closing.
        CancelInvoke();
        gameObject.SetActive(false);
        Core.Layer.main.pause(false);
        if(GM.sounds != null && play_music)
            GM.sounds.start_music();
        on_end.Invoke();
    }

    void show_next() {
        if (next_frame < frames.Length) {
            var frame = frames[next_frame];
            next_frame++;
            if (frame.hide_previous) {
                for (int i = 0; i < active_frames.Count; i++) {
                    active_frames[i].hide();
                }
                active_frames.Clear();
            }
            // The callback advances only if no click has moved next_frame on since this frame
            // started, so a frame that finishes late does not skip the frame the click revealed.
            int shown = next_frame;
            frame.show(() => { if (next_frame == shown) show_next(); });
            active_frames.Add(frame);
        }
        else {
            hide();
        }
    }
    private void Update() {
        if (GameInput.enabled) {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)) {
                hide();
            }
        }
    }
    private void OnMouseDown() {
        CancelInvoke();
        show_next();
    }

    [ContextMenu("collect")]
    void collect() {
        frames = GetComponentsInChildren<ComicsFrame>(true);
    }
}
