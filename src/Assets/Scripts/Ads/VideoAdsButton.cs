/*
 * Button hook that forwards a press to UAdsManager.instance.show.
 */
using UnityEngine;

public class VideoAdsButton : MonoBehaviour
{
	public void show_ad()
    {
        UAdsManager.instance.show();
    }
}
