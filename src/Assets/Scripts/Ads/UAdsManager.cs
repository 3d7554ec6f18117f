/*
 * Scene component that owns the ad providers and publishes itself through instance when Start
 * runs. Providers are tried in the order Start adds them: AdmobAd, AdColonyAd, UAd. show plays
 * only the first ready one, and a reward from any of them activates the serialized buff.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UAdsManager : MonoBehaviour
{
    [SerializeField]
    private BuffModel buff;
    private readonly List<IVIdeoAd> ads = new List<IVIdeoAd>();

    public static UAdsManager instance { get; private set; }

    void Start()
    {
        instance = this;
        ads.Add(new AdmobAd(on_reward));
        ads.Add(new AdColonyAd(on_reward));
        ads.Add(new UAd(on_reward));
    }

    public bool is_ready()
    {
        for (int i = 0; i < ads.Count; ++i)
        {
            if (ads[i].is_ready())
            {
                return true;
            }
        }
        return false;
    }

    public void show()
    {
        for (int i = 0; i < ads.Count; ++i)
        {
            if (ads[i].is_ready())
            {
                ads[i].show();
                break;
            }
        }
    }

    void on_reward()
    {
        GM.data.buffs.activate_buff(buff);
    }
}
