/*
 * Starts and stops an Animator effect named "play" and tracks the on state in is_active, so
 * repeated calls do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonSignal : MonoBehaviour
{
    [SerializeField] Animator animator;

    public bool is_active { get; private set; }

    public void toggle(bool toggle)
    {
        if (toggle)
        {
            start();
        }
        else
        {
            stop();
        }
    }

    public void start()
    {
        if (!is_active)
        {
            // Cancels a pending disable_co, so a quick stop followed by start does not switch the
            // animator off.
            StopAllCoroutines();
            animator.Play("play", 0,0);
            animator.speed = 1;
            animator.enabled = true;
            is_active = true;
        }
    }

    public void stop()
    {
        if (is_active)
        {
            is_active = false;
            StopAllCoroutines();
            StartCoroutine(disable_co());
        }
    }

    /// <summary>
    /// Resets the animation to frame zero and freezes it, then waits three frames so the animator
    /// can apply that pose before it is disabled.
    /// </summary>
    IEnumerator disable_co()
    {
        animator.Play("play", 0, 0);
        animator.speed = 0;
        yield return null;
        yield return null;
        yield return null;
        animator.enabled = false;
    }

    void OnValidate()
    {
        if(animator == null)
        {
            // Editor-time fill from the same GameObject.
            animator = GetComponent<Animator>();
        }
    }
}
