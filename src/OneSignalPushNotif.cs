/*
 * Unity component that sets up OneSignal push notifications on Start, using the app id set in the
 * inspector. It turns on the automatic permission prompt and in-app handling of launch URLs.
 * Notifications are shown as system notifications even while the app is in focus. Two handlers are
 * registered: one for a notification the user opens and one for a notification received while the
 * app runs. Both log the message body and any additional data, serialized with MiniJSON, and
 * overwrite the static extraMessage, which Start resets to null.
 */
using System.Collections.Generic;
using UnityEngine;
using OneSignalPush.MiniJSON;

public class OneSignalPushNotif : MonoBehaviour {

    [SerializeField] public string appId;
    /// <summary>
    /// Static, so all instances share it; it holds a text description of the latest notification
    /// event.
    /// </summary>
    private static string extraMessage;

    void Start () {
        extraMessage = null;
        Init();
    }

    void Update () {
    }

    public void Init()
    {
        // Initialize per the docs https://documentation.onesignal.com/docs/unity-sdk#2-initializing

        OneSignal.StartInit(appId)
       .Settings(new Dictionary<string, bool>() {
          { OneSignal.kOSSettingsAutoPrompt, true },
          { OneSignal.kOSSettingsInAppLaunchURL, true}
       })
       .HandleNotificationOpened(NotificationOpenedHandler)
       .HandleNotificationReceived(NotificationReceivedHandler)
       .EndInit();

        // Set after the init chain; the Notification option shows a system notification even while
        // the app has focus.
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

        Debug.Log("Init WOKE");
        

    }

    private void NotificationOpenedHandler(OSNotificationOpenedResult result)
    {
        OSNotificationPayload payload = result.notification.payload;
        string message = payload.body;
        string actionID = result.action.actionID;

        print("GameControllerExample:HandleNotificationOpened: " + message);
        extraMessage = "Notification opened with text: " + message;
        Debug.Log(result);

        Dictionary<string, object> additionalData = payload.additionalData;

        // Additional data is optional in a payload, so null is checked before it is serialized for
        // the log.
        if (additionalData == null)
        {
            Debug.Log("[HandleNotificationOpened] Additional Data == null");
        }
        else
        {
            Debug.Log("[HandleNotificationOpened] message " + message + ", additionalData: " + Json.Serialize(additionalData));
        }

        // A button press takes priority: when an action ID is present, it replaces the
        // opened-with-text message.
        if (actionID != null)
        {
            extraMessage = "Pressed ButtonId: " + actionID;
        }
    }

    // Called when your app is in focus and a notificaiton is recieved.
    private void NotificationReceivedHandler(OSNotification notification)
    {
        OSNotificationPayload payload = notification.payload;
        string message = payload.body;


        Debug.Log(notification);

        print("GameControllerExample:HandleNotificationReceived: " + message);
        print("displayType: " + notification.displayType);
        extraMessage = "Notification received with text: " + message;

        Dictionary<string, object> additionalData = payload.additionalData;

        if (additionalData == null)
        {
            Debug.Log("[HandleNotificationReceived] Additional Data == null");
        }
        else
        {
            Debug.Log("[HandleNotificationReceived] message " + message + ", additionalData: " + Json.Serialize(additionalData));
        }
    }

    /// <summary>
    /// The previous state and the new state are checked separately, so a change away from
    /// NotDetermined can write two log lines.
    /// </summary>
    private void PermissionObserverMethod(OSPermissionStateChanges stateChanges)
    {
        if (stateChanges.from.status == OSNotificationPermission.NotDetermined)
        {
            Debug.Log("Notification not Determined");
        }
        if (stateChanges.to.status == OSNotificationPermission.Denied)
        {
            Debug.Log("Access Granted");
        }
        else if (stateChanges.to.status == OSNotificationPermission.Authorized)
        {
            Debug.Log("Access Denied");
        }
    }
}
