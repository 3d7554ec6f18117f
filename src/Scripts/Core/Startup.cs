/*
 * Start sets up, in this order, scenes, a persistent Core object with CoreDriver, the save and
 * store services, localization and GM. It then sets init_complete and unblocks the play button.
 */
using UnityEngine;

public class Startup : MonoBehaviour
{
    public static bool init_complete;

    [SerializeField] PlayBtn play_button;

    void Start()
    {
        Scenes.init();
        DontDestroyOnLoad(new GameObject("Core").AddComponent<CoreDriver>().gameObject);
        Services.save_api = new SaveApi();
        Services.in_app = new StoreInApp();
        LocalController.init();
        GM.init();
        init_complete = true;
        play_button.unblock();
    }
}
