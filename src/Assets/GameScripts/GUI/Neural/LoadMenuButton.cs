/*
 * Loads the scene at build index 0 when LoadMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMenuButton : MonoBehaviour
{
    public void LoadMenu()
    {
        SceneManager.LoadScene(0);
    }
}
