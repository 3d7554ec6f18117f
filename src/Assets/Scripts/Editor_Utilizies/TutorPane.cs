/*
 * Finishes its linked tutorial tip when this object's collider is clicked.
 */
using UnityEngine;
public class TutorPane : MonoBehaviour
{
    [SerializeField]
    TutorialTip tutor;

    private void OnMouseDown()
    {
        tutor.finish();
    }
}
