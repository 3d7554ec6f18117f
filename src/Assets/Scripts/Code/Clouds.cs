/*
 * Drives every listed cloud tween and the scene shade from one 0–1 state. The shade gets the
 * inverse, so state 1 puts the clouds at their end points and the shade at 0. open and close only
 * flip is_open; the state itself changes only through init.
 */
using UnityEngine;


public class Clouds : MonoBehaviour {
    [SerializeField] private CloudTween[] clouds = null;
    [SerializeField] private SceneShade shade = null;
    [SerializeField] private float time = 0;
    [SerializeField] private float state = 0;

    public  bool is_open { get; private set; }

    public void init (bool is_open, float state) {
        this.is_open = is_open;
        this.state = state;
        for (int i = 0; i < clouds.Length; i++) {
            clouds[i].init();
        }
        // Applies the given state at once so the clouds start in place instead of easing in.
        set_state(state);
    }

    public void open () {
        is_open = true;
    }

    public void close () {
        
        is_open = false;
    }


    private void set_state (float t) {
        state = Mathf.Clamp(t, 0, 1);
        shade.set_state(1-t);
        for (int i = 0; i < clouds.Length; i++) {
            clouds[i].set_state(t);
        }
    }

    public float get_state () {
        return state;
    }

    private void Reset () {
        // Editor Reset fills clouds with every CloudTween under this object, inactive ones
        // included.
        clouds = GetComponentsInChildren<CloudTween>(true);
    }
}
