/*
 * Hides the storage notice once it has been disabled before, using a flag saved through ES2.
 */
using UnityEngine;

public class UI_StorageNotification : MonoBehaviour 
{
	public GameObject storageNotificationObject;

	string StorageNotifPlayerPrefs = "StorageNotification";

	void OnEnable()
	{
		if(ES2.Exists(StorageNotifPlayerPrefs) && ES2.Load<bool>(StorageNotifPlayerPrefs))
		{
			storageNotificationObject.SetActive(false);
		}
	}
	
	void OnDisable()
	{
		// Saved on every disable, so every enable after the first disable hides the notice.
		ES2.Save(true,StorageNotifPlayerPrefs);
	}

}
