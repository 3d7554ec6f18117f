/*
 * Yes/no dialog. show stores the two callbacks and opens with the message; yes or no runs its
 * callback, if there is one, and then closes.
 */
using System;
using UnityEngine;
using TMPro;

public class DialogWindow : MonoBehaviour
{
    [SerializeField] private TMP_Text message;
    private Action on_yes;
    private Action on_no;

    public void show(string msg, Action on_yes, Action on_no = null)
    {
        this.on_yes = on_yes;
        this.on_no = on_no;
        gameObject.SetActive(true);
        message.text = msg;
    }

    public void yes()
    {
        if (on_yes != null)
        {
            // The window closes after the callback, so a callback that calls show again has that
            // new dialog closed too.
            on_yes();
        }
        gameObject.SetActive(false);
    }

    public void no()
    {
        if (on_no != null)
        {
            on_no();
        }
        gameObject.SetActive(false);
    }
}
