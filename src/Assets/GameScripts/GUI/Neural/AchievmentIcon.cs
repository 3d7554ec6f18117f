/*
 * Shows one achievement icon and tints it by swapping the renderer's shared material: the normal
 * sprite material when GM.data.achievements.has(index) is true, the greyscale material otherwise.
 * set_index loads the icon and picks the material, and OnEnable picks it again each time the icon
 * reappears. The TouchControls select and deselect events show or hide the shared tooltip and run
 * the hover tween forward or back.
 */
using UnityEngine;

public class AchievmentIcon : MonoBehaviour
{
    [SerializeField] TouchControls controls;
    [SerializeField] BoundedIcon icon;
    [SerializeField] HoverTween hover_tween;

    int index;
    string row;
    string row_position;
    // Start is called before the first frame update
    void Start()
    {
        // The handlers are subscribed in Start, so a selection that happens before the first frame
        // is not handled.
        controls.on_select.add(select);
        controls.on_diselect.add(diselect);
    }

    private void OnEnable()
    {
        if (GM.data.achievements.has(index))
            set_normal_shader();
        else
            set_grayscale_shader();
    }

    public void set_index(int index)
    {
        this.index = index;
        AchievmentModel model = GM.models.achievments[index];
        icon.set_icon(model.get_icon(),model.get_border_padding());
        if (GM.data.achievements.has(index))
            set_normal_shader();
        else
            set_grayscale_shader();
    }

    public void set_grayscale_shader()
    {
        icon.get_renderer().sharedMaterial = GameParams.instance.greyscale;
    }

    public void set_normal_shader()
    {
        icon.get_renderer().sharedMaterial = GameParams.instance.sprite_material;
    }

    public void toggle_renderer(bool toggle)
    {
        icon.get_renderer().enabled = toggle;
    }

    public void set_sorting_order(int order)
    {
        icon.get_renderer().sortingOrder = order;
    }

    private void select()
    {
        // A hidden renderer gets no tooltip, but the hover tween still runs.
        if (icon.get_renderer().enabled)
            Achievment.show_tip(UI.tip, GM.models.achievments[index], icon.bounds);
        hover_tween.start_forward();
    }

    private void diselect()
    {
        UI.tip.hide();
        hover_tween.start_backward();
    }
    public TouchControls get_controls()
    {
        return controls;
    }
}
