/*
 * Shows this object's direct children only while Vuforia reports its target as DETECTED or
 * TRACKED, and hides them at start before the first report.
 */
using UnityEngine;
using Vuforia;

public class CustomVuforiaTrackableHandler : MonoBehaviour, ITrackableEventHandler
{
	void Start ()
	{
		GetComponent<TrackableBehaviour> ().RegisterTrackableEventHandler (this);
		ShowContent (false);
	}

	public void OnTrackableStateChanged (TrackableBehaviour.Status _previousStatus, TrackableBehaviour.Status _newStatus)
	{
		// Any other status, such as NO_POSE, hides the children.
		ShowContent (_newStatus == TrackableBehaviour.Status.DETECTED || _newStatus == TrackableBehaviour.Status.TRACKED);
	}

	void ShowContent (bool _isShowing)
	{
		foreach (Transform _child in transform)
			_child.gameObject.SetActive (_isShowing);
	}
}
