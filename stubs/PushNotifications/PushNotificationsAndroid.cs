// Stand-in for the push-notification plugin (PushNotificationsAndroid): records the local notifications
// scheduled on the device.
using System.Collections.Generic;

public class PushNotificationsAndroid
{
    static readonly List<KeyValuePair<string, int>> scheduled = new List<KeyValuePair<string, int>>();

    public void InitPushwoosh(string gameObjectName)
    {
    }

    public void clearLocalNotifications()
    {
        scheduled.Clear();
    }

    public void scheduleLocalNotification(string message, int seconds)
    {
        scheduled.Add(new KeyValuePair<string, int>(message, seconds));
    }
}
