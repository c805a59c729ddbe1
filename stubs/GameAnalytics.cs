// Stand-in for the GameAnalytics SDK: each call prints one analytics line with the values it was
// given, in place of sending them.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }
    public enum GAResourceFlowType { Undefined, Source, Sink }

    public static class GameAnalytics
    {
        public static void Initialize() { Print("initialize"); }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Print("progression", progressionStatus, progression01, progression02, progression03);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Print("progression", progressionStatus, progression01, score);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Print("resource", flowType, currency, amount, itemType, itemId);
        }

        static void Print(string kind, params object[] values)
        {
            Console.WriteLine("analytics: " + kind + (values.Length > 0 ? " " + string.Join(", ", values) : ""));
        }
    }
}
