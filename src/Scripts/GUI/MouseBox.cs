/*
 * Tracks whether the mouse pointer is over this object's collider through Unity's mouse enter and
 * exit messages.
 */
using UnityEngine;

public class MouseBox : MonoBehaviour {
    public bool mouse_in;

    private void OnMouseEnter(){
        mouse_in = true;
    }

    private void OnMouseExit() {
        mouse_in = false;
    }
}
