/*
 * Two seconds after Start, shows the notification window if the camera device is not active, and
 * hides it otherwise. Its button quits the application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class UI_Notification : MonoBehaviour
{	
	public GameObject notificationWindow;
	public Button notificationButton;

	void Start()
	{
		Init();
	}

	void Init()
	{
		notificationButton.onClick.AddListener(()=>{
			Application.Quit();
			Debug.Log("Quit");
		});
		StartCoroutine("CheckCamera");
	}

	IEnumerator CheckCamera()
	{
		yield return new WaitForSeconds(2f);
		if (CameraDevice.Instance.IsActive())
		    notificationWindow.SetActive(false);
        else
            notificationWindow.SetActive(true);
	}
}
