using UnityEngine;

public class Startup : MonoBehaviour
{
    public static bool init_complete;
}
