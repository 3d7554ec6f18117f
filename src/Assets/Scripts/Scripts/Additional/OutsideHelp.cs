/*
 * While the pointer is over this object, every listed building that has a window shows its
 * outline; when the pointer leaves, all outlines are hidden.
 */
using UnityEngine;

public class OutsideHelp : MonoBehaviour
{
    [SerializeField] PolygonButton[] buildings;


    void OnMouseEnter()
    {
        for (int i = 0; i < buildings.Length; i++)
        {
            if(buildings[i].has_window())
            {
                buildings[i].show_outline();
            }
        }
    }

    void OnMouseExit()
    {
        for (int i = 0; i < buildings.Length; i++)
        {            
            buildings[i].hide_outline();            
        }
    }



    /// <summary>
    /// An editor context-menu action that fills buildings with every active PolygonButton in the
    /// loaded scenes.
    /// </summary>
    [ContextMenu("collect")]
    void collect()
    {        
        buildings = FindObjectsOfType<PolygonButton>();
    }

}
