/*
 * Switches scenes by build index and runs hooks around each switch. load_gameplay and load_outside
 * store the target in next_scene and load cleanscene first. When cleanscene finishes loading,
 * on_scene_loaded loads the stored target. init must run once to hook SceneManager's events.
 * Entering gameplay activates abilities and resummons pets; leaving it deactivates them and kicks
 * pets.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const int startup = 0;
    public const int cleanscene = 1;
    public const int gameplay = 2;
    public const int outside = 3;

    public static readonly HashSet<IOnSceneUnload> to_unload = new HashSet<IOnSceneUnload>();
    public static readonly EventDispatcher<int> on_load = new EventDispatcher<int>();

    /// <summary>
    /// Read only when cleanscene finishes loading; holds the scene to load after it.
    /// </summary>
    private static int next_scene;

    public static bool is_outside
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex == outside; 
        }
    }

    public static bool is_gameplay
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex == gameplay;
        }
    }

    public static bool is_startup
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex == startup;
        }
    }

    public static void init()
    {
        SceneManager.sceneLoaded += on_scene_loaded;
        SceneManager.sceneUnloaded += on_scene_unloaded;
    }

    static void load(int scene)
    {
        // Reloading the active scene is skipped, so load_startup from startup does nothing.
        if (scene != SceneManager.GetActiveScene().buildIndex)
        {
            SceneManager.LoadScene(scene);
        }
    }

    public static void load_startup()
    {
        load(startup);
    }

    public static void load_gameplay()
    {
        next_scene = gameplay;
        load(cleanscene);
    }

    public static void load_outside()
    {
        next_scene = outside;
        load(cleanscene);
    }

    private static void on_scene_loaded(Scene scene, LoadSceneMode mode)
    {
        // Listeners get the index before the gameplay or cleanscene handling below.
        on_load.dispatch(scene.buildIndex);
        if (scene.buildIndex == gameplay && GM.data != null)
        {
            GM.data.abilities.activate_all();
            GM.data.pets.resummon_selected();
        }
        else if (scene.buildIndex == cleanscene)
        {
            SceneManager.LoadScene(next_scene);
        }
    }

    private static void on_scene_unloaded(Scene scene)
    {
        foreach(var obj in to_unload)
        {
            obj.unload();
        }
        // Registrations last for one unload only; objects must add themselves again for the next.
        to_unload.Clear();

        // GM.data can be null here, so the ability and pet hooks run only when save data exists.
        if (scene.buildIndex == gameplay && GM.data != null)
        {
            GM.data.abilities.deactivate_all();
            GM.data.pets.kick_selected();
        }
    }
}
