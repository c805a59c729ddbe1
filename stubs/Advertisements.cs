// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad can be shown here, so
// Show prints that one was.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() { Console.WriteLine("ad: shown"); }
    }
}
