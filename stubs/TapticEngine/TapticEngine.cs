// Stand-in for the Taptic Engine haptics plugin. This machine has no vibration motor: each trigger writes the
// feedback it would play to the error stream (as the engine stand-in does for Application.OpenURL).
using System;

public static class TapticEngine
{
    public static void TriggerLight() { Trigger("light"); }
    public static void TriggerMedium() { Trigger("medium"); }
    public static void TriggerHeavy() { Trigger("heavy"); }
    public static void TriggerSuccess() { Trigger("success"); }
    public static void TriggerWarning() { Trigger("warning"); }
    public static void TriggerError() { Trigger("error"); }
    public static void TriggerSelectionChange() { Trigger("selection change"); }

    static void Trigger(string feedback)
    {
        Console.Error.WriteLine("[TapticEngine] " + feedback);
    }
}
