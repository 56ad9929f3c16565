// Stand-in for OneSignal's push SDK (no registry here serves it). There is no push server: the
// device id is made once for this install, and the opened-notification handler is kept so that
// the host (stubs/Host) can deliver a tap on a notification.
using System;
using System.Collections.Generic;
using System.IO;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal.Abstractions
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public static class IOSSettings
    {
        public const string kOSSettingsKeyAutoPrompt = "kOSSettingsKeyAutoPrompt";
        public const string kOSSettingsKeyInAppLaunchURL = "kOSSettingsKeyInAppLaunchURL";
    }

    public class OSNotificationPayload
    {
        public string body;
        public Dictionary<string, object> additionalData;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload = new OSNotificationPayload();
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification = new OSNotification();
    }
}

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        public NotificationOpened NotificationOpenedHandler { get; private set; }

        public OneSignal StartInit(string appId) => this;

        public OneSignal Settings(Dictionary<string, bool> settings) => this;

        public OneSignal HandleNotificationOpened(NotificationOpened handler)
        {
            NotificationOpenedHandler = handler;
            return this;
        }

        public void EndInit() { }

        public void RegisterForPushNotifications() { }

        public void IdsAvailable(IdsAvailableCallback callback)
        {
            var file = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "push-device-id");
            if (!File.Exists(file))
                File.WriteAllText(file, Guid.NewGuid().ToString());
            callback(File.ReadAllText(file), null);
        }
    }
}
