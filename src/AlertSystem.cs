/*
 * Keeps one global count of raised alerts that any script can add to or take from. HasAlert is
 * true while the count is above zero.
 */
using UnityEngine;

public static class AlertSystem {
    private static int alertCount = 0;

    public static bool HasAlert
    {
        get { return 0 < alertCount; }
    }

    public static int NumberOfAlerts
    {
        get { return alertCount; }
    }

    public static void AddAlert(int number = 1)
    {
        alertCount += number;
    }

    public static void RemoveAlert(int number = 1)
    {
        // The count is clamped at zero, so removing 3 from 1 leaves 0.
        alertCount -= number;
        if (alertCount < 0)
        {
            alertCount = 0;
        }
    }

    public static void Reset()
    {
        alertCount = 0;
    }
}
