/*
 * Holds lists of child sprite renderers and text components, filled by collect from the editor
 * menu or on Reset, so that set_sprite_material can give every listed sprite one shared material.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class RendererCollection : MonoBehaviour 
{
    [SerializeField]
    protected List<SpriteRenderer> sprites;
   
    [SerializeField]
    protected List<TMP_Text> texts;

    public void set_sprite_material(Material mat)
    {
        for(int i = 0; i < sprites.Count; i++)
            sprites[i].sharedMaterial = mat;
    }

    [ContextMenu("collect")]
    private void collect()
    {
        // Passing true also gathers inactive children, so sprites that are hidden now still get
        // the material later.
        sprites = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>(true));
        texts = new List<TMP_Text>(GetComponentsInChildren<TMP_Text>(true));
    }

    private void Reset()
    {
        collect();
    }
}
