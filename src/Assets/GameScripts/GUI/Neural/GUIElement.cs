/*
 * Base for GUI panels: a one-time init flag, plus default show and hide that activate or
 * deactivate the GameObject.
 */
using UnityEngine;

public class GUIElement : MonoBehaviour
{
    protected bool init_complete { get; private set; }

    public virtual void init()
    {
        // A second call logs an error but still proceeds.
        if (init_complete)
            Debug.LogError("GUI element allready initialized");
        init_complete = true;
    }

    public virtual void rebuild()
    {

    }

    public virtual void show()
    {
        gameObject.SetActive(true);
    }

    public virtual void hide()
    {
        // Unity's null check catches a destroyed component, so hide can be called during teardown.
        if (this != null)
            gameObject.SetActive(false);
    }
}
