/*
 * Loads a Vuforia dataset by name, activates it and starts the ObjectTracker, then walks the
 * trackable behaviours. New behaviours are named "<id>-<TrackableName>" and placed under
 * imageTargetRoot. A prefab whose key matches that name is instantiated as a child, with
 * tracking-event and subtitle components added. DeactiveDataset reverses this for every active
 * dataset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

[System.Serializable]
public class ImageTargetDatasetLoader
{
	public Transform imageTargetRoot;
	/// <summary>
	/// Every prefab instance created by LoadDataset is kept here.
	/// </summary>
	private List<GameObject> objectContainer;
	private DataSet activeDataset;

	public ImageTargetDatasetLoader ()
	{
		objectContainer = new List<GameObject> ();
	}

	public void LoadDataset (KM_DATASET_MODEL _DATASET_MODEL, Dictionary<string,GameObject> _gameObjects = null, Dictionary<string, string> _subtitleID = null)
	{
		ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker> ();
		DataSet dataset = objectTracker.CreateDataSet ();

		if (dataset.Load (_DATASET_MODEL.datasetname)) {
			// Activation and start failures are only logged, and setup of the trackable behaviours
			// continues.
			if (!objectTracker.ActivateDataSet (dataset)) {
				Debug.Log ("<color=yellow>Failed to activate Dataset: " + _DATASET_MODEL.datasetname + "</color>");
			}

			if (!objectTracker.Start ()) {
				Debug.Log ("<color=yellow>Tracker Failed to Start.</color>");
			}

			activeDataset = dataset;
			GameObject go;
			IEnumerable<TrackableBehaviour> trackableBehaviours = TrackerManager.Instance.GetStateManager ().GetTrackableBehaviours ();
			foreach (TrackableBehaviour tb in trackableBehaviours) {
				// Only behaviours still named "New Game Object" are renamed and set up, so those
				// handled by an earlier load keep their names and components.
				if (tb.name == "New Game Object") {
					// This name is the key looked up in _gameObjects and _subtitleID.
					tb.gameObject.name = _DATASET_MODEL.id + "-" + tb.TrackableName;
					tb.gameObject.AddComponent<CustomVuforiaTrackableHandler> ();
					tb.gameObject.AddComponent<TurnOffBehaviour> ();
					tb.transform.SetParent (imageTargetRoot);
				}
					// Prefab matching runs for every trackable behaviour, not only the newly
					// renamed ones.
					if (_gameObjects != null) {
						if (_gameObjects.ContainsKey (tb.gameObject.name)) {
							Debug.Log ("<color=yellow>Asset Bundle and dataset match</color>");
							go = Object.Instantiate (_gameObjects [tb.gameObject.name]);
							go.transform.SetParent (tb.transform);
							go.transform.localPosition = Vector3.zero;
							go.transform.localScale = Vector3.one;
							go.AddComponent<CustomVuforiaTrackableEvent> ();

							// Without a subtitle id the handler is still added, but Init is not
							// called.
							if (_subtitleID != null && _subtitleID.ContainsKey (tb.gameObject.name)) {
								Debug.Log ("<color=green>Has subtitle in dictionary</color>");
								go.AddComponent<SubtitleContentHandler> ().Init (_DATASET_MODEL.id, _subtitleID [tb.gameObject.name]);
							} else {
								go.AddComponent<SubtitleContentHandler> ();

							}

							objectContainer.Add (go);
						}
						else {
							Debug.Log ("<color=yellow>Warning: No object specified for: " + tb.TrackableName);
						}

					} else {
						Debug.Log ("<color = yellow>Warning: No trackable objects for " + _DATASET_MODEL.datasetname);
					}
			}
		} else {
			// A dataset that fails to load is destroyed rather than left on the tracker.
			objectTracker.DestroyDataSet (dataset, false);
			Debug.LogError ("<color=red>Failed to load Dataset: " + _DATASET_MODEL.datasetname + "</color>");
		}
	}

	/// <summary>
	/// For each active dataset, destroys the behaviours of its trackables together with their game
	/// objects, then deactivates the dataset.
	/// </summary>
	void DeactiveDataset ()
	{
		ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker> ();
		IEnumerable<DataSet> activeDataSets = objectTracker.GetActiveDataSets ();
		foreach (DataSet ds in activeDataSets) {
			StateManager sm = TrackerManager.Instance.GetStateManager ();
			IEnumerable<TrackableBehaviour> tbs = sm.GetTrackableBehaviours ();
			foreach (TrackableBehaviour tb in tbs) {
				if (ds.Contains (tb.Trackable)) {
					sm.DestroyTrackableBehavioursForTrackable (tb.Trackable, true);
				}
			}
			objectTracker.DeactivateDataSet (ds);
		}
	}
}
