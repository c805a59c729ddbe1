// Stand-in for the phone's haptics (the TapticPlugin and Vibration plug-ins): each call prints a
// haptic line with its value, in place of the device's feedback.
using System;

namespace TapticPlugin
{
    public enum NotificationFeedback { Success, Warning, Error }
    public enum ImpactFeedback { Light, Medium, Heavy }

    public static class TapticManager
    {
        public static void Notification(NotificationFeedback feedback) { Console.WriteLine("haptic: notification " + feedback); }
        public static void Impact(ImpactFeedback feedback) { Console.WriteLine("haptic: impact " + feedback); }
    }
}

public static class Vibration
{
    public static void Vibrate(long milliseconds) { Console.WriteLine("haptic: vibrate " + milliseconds); }
}
