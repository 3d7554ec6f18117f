/*
 * Saves the session and rebuilds the model filter, then switches the saved scene to the evil lair,
 * ensures required skills and loads gameplay; the save runs before the scene field changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvilLairWindow : MonoBehaviour
{
    public void enter_dungeon()
    {
        GM.session.save();
        GM.model_filter.rebuild();

        GM.data.scene = SceneProp.evil_lair;

        GM.session.ensure_required_skills();
        Scenes.load_gameplay();
    }
}
