/*
 * Holds the time when the bandit can next be played.
 */
using System;

public class BanditInfo
{
    public DateTime NextPlayTime { get; set; }
}
