/*
 * Shows a price either as plain text or as an icon next to text. Each show overload activates the
 * object and switches to one of the two layouts.
 */
using UnityEngine;

public class ShopCost : MonoBehaviour 
{
    #region Editor

    [SerializeField] TMPro.TMP_Text full_cost;
    [SerializeField] TMPro.TMP_Text icon_cost;

    [SerializeField] BoundedIcon icon;

    #region Text tuning

    [SerializeField] Vector3 haha;

    [SerializeField] float font_size;

    void Update()
    {
        // Every frame this reapplies the inspector scale and font size to the plain text,
        // overriding any other value set on it.
        full_cost.transform.localScale = haha;
        full_cost.fontSize = font_size;
    }

    #endregion

    #endregion

    public void show(string str)
    {
        full_cost.text = str;

        gameObject.SetActive(true);
        show_full();
    }

    public void show(string str, Sprite sprite)
    {
        icon_cost.text = str;

        icon.set_icon(sprite);

        gameObject.SetActive(true);

        show_icon();
    }

    #region Private

    /// <summary>
    /// Only one layout is visible at a time: plain text here, icon and text in show_icon.
    /// </summary>
    void show_full()
    {
        full_cost.gameObject.SetActive(true);

        icon.gameObject.SetActive(false);
        icon_cost.gameObject.SetActive(false);
    }

    void show_icon()
    {
        full_cost.gameObject.SetActive(false);

        icon.gameObject.SetActive(true);
        icon_cost.gameObject.SetActive(true);
    }

    #endregion
}
