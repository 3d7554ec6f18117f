/*
 * Static access point to the scene's text pool, tooltip and dialog window. instance is set in
 * Awake, so these accessors throw NullReferenceException before it runs.
 */
using UnityEngine;

public class UI : MonoBehaviour
{
    private static UI instance;

    public static TextPool text { get { return instance.text_component; } }
    public static GenericTooltip tip { get { return instance.tip_component; } }
    public static DialogWindow dialog { get { return instance.dialog_component; } }

    [SerializeField] private TextPool text_component;
    [SerializeField] private GenericTooltip tip_component;
    [SerializeField] private DialogWindow dialog_component;

    private void Awake()
    {
        instance = this;
    }
}
