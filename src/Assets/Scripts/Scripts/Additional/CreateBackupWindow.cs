/*
 * A modal prompt that pauses the main layer while open. Whether the player exports a backup or
 * declines, it closes and then runs the callback given to show once.
 */
using System;
using UnityEngine;

public class CreateBackupWindow : MonoBehaviour
{
    bool was_paused;

    Action callback;

    public void show(Action callback)
    {
        // Stores the earlier pause state so that hide only unpauses when the game was running
        // before.
        was_paused = Core.Layer.main.is_paused;
        Core.Layer.main.pause(true);
        this.callback = callback;

        gameObject.SetActive(true);
    }

    void hide()
    {
        if (!was_paused)
            Core.Layer.main.pause(false);
        gameObject.SetActive(false);
    }

    public void create_backup()
    {
        SaveApi.export();
        hide();

        if (callback != null)
        {
            callback();
            // Cleared so that a second button press cannot run the callback again.
            callback = null;
        }
    }

    public void no_backup()
    {
        hide();

        if (callback != null)
        {
            callback();
            callback = null;
        }
    }
}
