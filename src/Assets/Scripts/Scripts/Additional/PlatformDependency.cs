/*
 * Deactivates its GameObject in Awake when mobile is unchecked, and otherwise leaves it active.
 */
using UnityEngine;

public class PlatformDependency : MonoBehaviour
{
    [SerializeField] bool editor = true;
    [SerializeField] bool webgl = true;
    [SerializeField] bool mobile = true;

    void Awake()
    {
        if(!mobile)
        {
            gameObject.SetActive(false);
        }
    }
}
