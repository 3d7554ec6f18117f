/*
 * Holds the elapsed seconds and the rewards computed for time spent offline.
 */
using System.Collections.Generic;

public class OfflineLoot
{
    public double time;
    public double gold;
    public double kills;
    public double topazes;
    public double sapphiers;
    public List<Equipment> items;
}
