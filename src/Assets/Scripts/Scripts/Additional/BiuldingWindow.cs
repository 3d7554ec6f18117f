/*
 * A pop-up window that grows from start_scale to end_scale while its sprites and texts fade from
 * transparent to opaque white over apear_time seconds. show builds the color tweens once and
 * restarts the animation, and Update advances it each frame. Clicking the window hides it and
 * tells OutsideCamera to zoom back out.
 */
using System.Collections.Generic;
using UnityEngine;

public class BiuldingWindow : RendererCollection
{
    [SerializeField] Vector3 start_pos = Vector3.zero;
    [SerializeField] Vector3 end_pos = Vector3.zero;
    [SerializeField] float start_scale;
    [SerializeField] float end_scale;
    [SerializeField] float apear_time = 0.5f;

    Color start_color = new Color(1, 1, 1, 0);
    Color end_color = new Color(1, 1, 1, 1);
    

    float progress = 0;


    /// <summary>
    /// Built lazily on the first show call from the non-null entries of sprites and texts, then
    /// reused on later calls.
    /// </summary>
    List<AbstractColorTween> tweens = null;

    public void show()
    {

        if (tweens == null)
        {
            tweens = new List<AbstractColorTween>();

            for (int i = 0; i < sprites.Count; i++)
            {
                if (sprites[i] != null)
                {
                    tweens.Add(new SpriteColorTween(start_color, end_color, sprites[i]));
                }
                
            }

            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i] != null)
                {
                    tweens.Add(new TextMeshProColorTween(start_color, end_color, texts[i]));
                }
                               
            }
        }

        

        gameObject.SetActive(true);
        // Resetting progress restarts Update's animation, and the object is put at its start scale
        // and fully transparent at once, so the first frame does not show the end state.
        progress = 0;

        set_scale(start_scale);
        set_position(start_pos);
        set_tween(0);
    }


    void Update()
    {
        if (progress < apear_time)
        {
            progress += Time.deltaTime;

            // With apear_time 0.5, after 0.25 s t is 0.5, halfway in scale and alpha. The frame
            // that passes apear_time clamps t to 1, and after that Update changes nothing.
            float t = Mathf.Clamp(progress / apear_time, 0, 1);
            set_position(Vector3.Lerp(start_pos, end_pos, t));
            set_scale(Mathf.Lerp(start_scale, end_scale, t));
            set_tween(t);
        }
    }

    void set_scale(float s)
    {
        transform.localScale = new Vector3(s, s, s);
    }

    void set_position(Vector3 p)
    {
    }

    void OnMouseDown()
    {
        gameObject.SetActive(false);
        OutsideCamera.self.relax();
    }

    public void set_tween(float t)
    {
        // Before the first show there are no tweens, so this returns without doing anything.
        if (tweens == null)
            return;

        for (int i = 0; i < tweens.Count; i++)
        {
            tweens[i].Evaluate(t);
        }
    }
}
