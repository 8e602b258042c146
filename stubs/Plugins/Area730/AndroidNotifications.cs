// Stand-in for the Area730 Android local-notifications plug-in (AndroidNotifications, NotificationBuilder,
// Notification): keeps what is scheduled, readable by the host through AndroidNotifications.Scheduled.
using System;
using System.Collections.Generic;

namespace Area730.Notifications
{
    public class Notification
    {
        public int Id;
        public string Title, Text, Ticker, SmallIcon, LargeIcon, Color;
        public TimeSpan Delay;
        public bool AutoCancel;

        internal Notification Copy() { return (Notification)MemberwiseClone(); }

        public override string ToString()
        {
            return "#" + Id + " in " + Delay + ": " + Title + " - " + Text;
        }
    }

    public static class AndroidNotifications
    {
        public static List<Notification> Scheduled = new List<Notification>();

        // Like the alarm behind it, a notification replaces an earlier one with the same id.
        public static void scheduleNotification(Notification n)
        {
            Scheduled.RemoveAll(s => s.Id == n.Id);
            Scheduled.Add(n);
        }

        public static void cancelAll() { Scheduled.Clear(); }

        // Clears notifications shown in the status bar; none is ever shown here (no real time passes).
        public static void clearAll() { }
    }

    public class NotificationBuilder
    {
        readonly Notification n = new Notification();

        public NotificationBuilder(int id, string title, string text)
        {
            n.Id = id;
            n.Title = title;
            n.Text = text;
        }

        public NotificationBuilder setId(int id) { n.Id = id; return this; }
        public NotificationBuilder setDelay(TimeSpan delay) { n.Delay = delay; return this; }
        public NotificationBuilder setLargeIcon(string icon) { n.LargeIcon = icon; return this; }
        public NotificationBuilder setSmallIcon(string icon) { n.SmallIcon = icon; return this; }
        public NotificationBuilder setColor(string color) { n.Color = color; return this; }
        public NotificationBuilder setTicker(string ticker) { n.Ticker = ticker; return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }

        public Notification build() { return n.Copy(); }
    }
}
