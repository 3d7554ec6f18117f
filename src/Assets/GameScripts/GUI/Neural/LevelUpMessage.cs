/*
 * Level-up banner that shows the level, plays its start animation and hides itself after duration
 * seconds.
 */
using UnityEngine;
using TMPro;

public class LevelUpMessage : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] TMP_Text text;
    [SerializeField] float duration;
    [SerializeField] LocalizedString level_number;
    public void show()
    {
        text.text = string.Format(level_number.value, GM.data.level.get_value());
        gameObject.SetActive(true);
        anim.Play("start", 0, 0);
        // Drops a pending hide, so a repeat level-up restarts the full duration.
        CancelInvoke();
        // Hide is invoked by name, so renaming the hide method breaks this call.
        Invoke("hide", duration);
    }

    void hide()
    {
        gameObject.SetActive(false);
    }
}
