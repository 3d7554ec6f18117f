/*
 * Loads the scene named in gameplay_scene as soon as Start runs, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    [SerializeField] string gameplay_scene;

    void Start()
    {
        SceneManager.LoadScene(gameplay_scene);
    }
}
