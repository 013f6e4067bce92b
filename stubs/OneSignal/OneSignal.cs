// Stand-in for the OneSignal push SDK (a push server): init builder and handlers; the player's push/push-open call OneSignal.Deliver.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
	public const string kOSSettingsAutoPrompt = "kOSSettingsAutoPrompt";
	public const string kOSSettingsInAppLaunchURL = "kOSSettingsInAppLaunchURL";

	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationReceived(OSNotification notification);
	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public static OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;

	static UnityBuilder builder;

	public static UnityBuilder StartInit(string appId)
	{
		return new UnityBuilder { appId = appId };
	}

	public class UnityBuilder
	{
		internal string appId;
		internal NotificationReceived received;
		internal NotificationOpened opened;
		internal Dictionary<string, bool> settings;

		public UnityBuilder Settings(Dictionary<string, bool> settings) { this.settings = settings; return this; }

		public UnityBuilder HandleNotificationReceived(NotificationReceived handler) { received = handler; return this; }

		public UnityBuilder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }

		/// <summary>
		/// Only stores the builder for Deliver and logs the app id; unlike the OneSignal SDK, it
		/// contacts no push service and asks for no permission.
		/// </summary>
		public void EndInit()
		{
			builder = this;
			Debug.Log("OneSignal initialised with app id " + appId);
		}
	}

	// Host method: a notification arrives (opened: the user tapped it, no action button) and reaches the handler set at init.
	public static void Deliver(string body, Dictionary<string, object> additionalData, bool opened)
	{
		if (builder == null) return;
		OSNotification notification = new OSNotification {
			displayType = inFocusDisplayType,
			payload = new OSNotificationPayload { body = body, additionalData = additionalData }
		};
		if (opened) {
			if (builder.opened != null)
				builder.opened(new OSNotificationOpenedResult { notification = notification, action = new OSNotificationAction() });
		} else if (builder.received != null) {
			builder.received(notification);
		}
	}
}

public class OSNotification
{
	public OneSignal.OSInFocusDisplayOption displayType;
	public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
	public string body;
	public Dictionary<string, object> additionalData;
}

public class OSNotificationAction
{
	public string actionID;
}

public class OSNotificationOpenedResult
{
	public OSNotification notification;
	public OSNotificationAction action;
}

public enum OSNotificationPermission { NotDetermined, Denied, Authorized }

public class OSPermissionState
{
	public OSNotificationPermission status;
}

public class OSPermissionStateChanges
{
	public OSPermissionState from;
	public OSPermissionState to;
}

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
		}
	}
}
