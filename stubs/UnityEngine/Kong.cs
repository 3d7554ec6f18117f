// Stand-in for the Kongregate web API (not here): the sign-up box and the stats API only log.
using UnityEngine;

public static class Kong
{
    public static void show_register_box()
    {
        Debug.Log("Kongregate sign-up box would open");
    }

    public static void submit(string statistic, double value)
    {
        Debug.Log("Kongregate statistic " + statistic + " = " + value);
    }
}
