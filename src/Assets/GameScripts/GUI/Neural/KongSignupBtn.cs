/*
 * Exposes signup, which opens the register box through Kong.show_register_box.
 */
using UnityEngine;

public class KongSignupBtn : MonoBehaviour
{
    public void signup()
    {
        Kong.show_register_box();
    }
    void Update()
    {
        
    }
}
