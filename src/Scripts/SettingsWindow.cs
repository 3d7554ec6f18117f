/*
 * Settings window with save export, save import and cloud save. An imported string goes to
 * on_import, which locks the screen and starts a session from it. init creates a 0.1 cooldown on
 * the UI layer, and online_save needs it.
 */
using UnityEngine;

public class SettingsWindow : Window
{
    public const string local_save = "save/save file.txt";

    #region Editor

    [SerializeField] UIGrid grid;

    #endregion

    #region Private

    Cooldown cloud_save_cd;

    void Start()
    {
        grid.rebuild();
    }

    #endregion

    public override void init()
    {
        base.init();

        cloud_save_cd = new Cooldown(0.1f, Core.Layer.ui);
    }

    public override void hide()
    {
        base.hide();
    }

    public void export_save()
    {
        SaveApi.export();
    }

    public void import_save()
    {
        SaveApi.import(on_import);
    }

    public void online_save()
    {
        // Repeated presses inside the cooldown are ignored.
        if(!cloud_save_cd.trigger_check()) return;

        GM.session.save();
    }

    void on_import(string str)
    {
        GM.scene.gui.lock_screen();
        GM.session.start(str);
    }
}
