/*
 * Achievement list window with two filters. set_mode switches the filter, greys out the unselected
 * button and rebuilds models, and the rows read models by index. show resets the filter to all.
 * Achievements gained while the window is open refresh the list through the data event subscribed
 * on the first init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class AchievmentsWindow : Window, IOnSceneUnload
{
    [SerializeField] private ScrollList list;
    [SerializeField] private int list_row_size;
    [SerializeField] private RendererCollection all_btn;
    [SerializeField] private RendererCollection unachived_btn;

    public readonly List<AchievmentModel> models = new List<AchievmentModel>();

    /// <summary>
    /// Modes arrive as ints through set_mode: 0 is all, 1 is unachived.
    /// </summary>
    private enum Mode { all, unachived }
    private Mode mode;

    public void set_mode(int m)
    {
        this.mode = (Mode)m;
        this.update_mode();
        this.update_list();
    }

    private void update_mode()
    {
        if (mode == Mode.all)
        {
            all_btn.set_sprite_material(GM.parameters.sprite_material);
            unachived_btn.set_sprite_material(GM.parameters.greyscale);
        }
        else 
        {
            unachived_btn.set_sprite_material(GM.parameters.sprite_material);
            all_btn.set_sprite_material(GM.parameters.greyscale);
        }
    }

    public void unload()
    {
        GM.data.achievements.on_item_added.remove(on_achievment_added);
    }

    public override void init()
    {
        if (!init_complete)
        {
            GM.data.achievements.on_item_added.add(on_achievment_added);
            Scenes.to_unload.Add(this);
        }

        base.init();
        gameObject.SetActive(false);
    }

    public override void show()
    {
        base.show();
        set_mode(0);
        update_list();
    }

    private void on_achievment_added(Achievment achievment)
    {
        // Nothing is rebuilt while the window is hidden, because show rebuilds the list on the
        // next opening.
        if (gameObject.activeSelf)
        {
            update_list();
        }
    }

    private void update_list()
    {
        models.Clear();
        for (int i = 0; i < GM.models.achievments.count; i++)
        {
            var item = GM.models.achievments[i];

            if (filter(item))
            {
                models.Add(item);
            }
        }
        // Rows round up: 7 models in rows of 4 give 1 + 1 = 2 rows. list_row_size must be positive
        // for this division.
        int rows_count = models.Count / list_row_size;
        if (models.Count % list_row_size != 0)
        {
            rows_count += 1;
        }
        list.change_count(rows_count, true);
    }

    private bool filter(AchievmentModel model)
    {
        // The unachived view keeps only available achievements not yet earned. The all view also
        // keeps earned ones that are no longer available, such as hidden ones.
        if (mode == Mode.unachived)
        {
            return !GM.data.achievements.has(model.tid) && this.available(model);
        }
        return this.available(model) || GM.data.achievements.has(model.tid);
    }

    private bool available(AchievmentModel model)
    {
        return model.series_ready() && !model.is_hidden;
    }
}
