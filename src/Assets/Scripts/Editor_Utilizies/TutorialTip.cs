/*
 * A base tutorial step that moves from hidden to shown to finished: init activates the object,
 * finish deactivates it, and subclasses decide readiness.
 */
using UnityEngine;

public class TutorialTip : MonoBehaviour
{
    int index;
    public State state { get; private set; }

    public enum State { hidden, shown, finished }

    public virtual void init(int index)
    {
        this.index = index;
        state = State.shown;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The base tip never reports ready, so only subclasses that override this are ever shown.
    /// </summary>
    public virtual bool is_ready() { return false; }

    public virtual void finish()
    {
        state = State.finished;
        gameObject.SetActive(false);
    }
}
