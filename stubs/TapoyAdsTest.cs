// Stand-in for the game's wrapper of the Tapjoy ad service: no ad content can be had here, so no
// ad is ever available.
using System;

public class TapoyAdsTest
{
    public static TapoyAdsTest Instance { get; } = new TapoyAdsTest();

    public bool IsTapjoyAvailable() { return false; }
    public void ShowTapjoy() { Console.WriteLine("tapjoy: show"); }
}
