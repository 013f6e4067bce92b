// Stand-in for Vuforia (the AR camera device): trackers, datasets of image targets and their behaviours; the player's detect/lose drive TrackableBehaviour.OnTrackerUpdate.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
	public class TrackerManager
	{
		public static readonly TrackerManager Instance = new TrackerManager();

		readonly ObjectTracker objectTracker = new ObjectTracker();
		readonly StateManager stateManager = new StateManager();

		public T GetTracker<T>() where T : ObjectTracker
		{
			return (T)objectTracker;
		}

		public StateManager GetStateManager()
		{
			return stateManager;
		}
	}

	public class ObjectTracker
	{
		readonly List<DataSet> activeDataSets = new List<DataSet>();

		internal bool IsRunning { get; private set; }

		public DataSet CreateDataSet()
		{
			return new DataSet();
		}

		public bool ActivateDataSet(DataSet dataSet)
		{
			foreach (Trackable trackable in dataSet.trackables) {
				TrackableBehaviour tb = new GameObject().AddComponent<TrackableBehaviour>();
				tb.Trackable = trackable;
				TrackerManager.Instance.GetStateManager().behaviours.Add(tb);
			}
			activeDataSets.Add(dataSet);
			return true;
		}

		public bool DeactivateDataSet(DataSet dataSet)
		{
			return activeDataSets.Remove(dataSet);
		}

		// An active dataset can't be destroyed; an inactive one holds nothing here.
		public bool DestroyDataSet(DataSet dataSet, bool destroyUnusedTrackables)
		{
			return !activeDataSets.Contains(dataSet);
		}

		public IEnumerable<DataSet> GetActiveDataSets()
		{
			return activeDataSets.ToList();
		}

		public bool Start()
		{
			IsRunning = true;
			return true;
		}

		public void Stop()
		{
			IsRunning = false;
		}
	}

	public class DataSet
	{
		internal readonly List<Trackable> trackables = new List<Trackable>();

		public bool Load(string name)
		{
			string path = Application.streamingAssetsPath + "/Vuforia/" + name + ".xml";
			if (!File.Exists(path)) return false;
			foreach (XElement e in XDocument.Load(path).Descendants().Where(e => e.Name.LocalName == "ImageTarget"))
				trackables.Add(new Trackable { Name = (string)e.Attribute("name") });
			return true;
		}

		public bool Contains(Trackable trackable)
		{
			return trackables.Contains(trackable);
		}
	}

	public class Trackable
	{
		public string Name { get; internal set; }
	}

	public class StateManager
	{
		internal readonly List<TrackableBehaviour> behaviours = new List<TrackableBehaviour>();

		public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
		{
			behaviours.RemoveAll(tb => tb == null);
			return behaviours.ToList();
		}

		public void DestroyTrackableBehavioursForTrackable(Trackable trackable, bool destroyGameObject = true)
		{
			foreach (TrackableBehaviour tb in GetTrackableBehaviours().Where(tb => tb.Trackable == trackable)) {
				behaviours.Remove(tb);
				if (destroyGameObject) Object.Destroy(tb.gameObject);
				else Object.Destroy(tb);
			}
		}
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, DETECTED, TRACKED }

		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		Status status = Status.NOT_FOUND;

		public Trackable Trackable { get; internal set; }

		public string TrackableName { get { return Trackable == null ? null : Trackable.Name; } }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}

		// Host method: the camera finds (TRACKED) or loses (NOT_FOUND) this target; handlers hear of a change.
		public void OnTrackerUpdate(Status newStatus)
		{
			Status previous = status;
			status = newStatus;
			if (previous == newStatus) return;
			foreach (ITrackableEventHandler handler in handlers.ToList())
				handler.OnTrackableStateChanged(previous, newStatus);
		}
	}

	public class TurnOffBehaviour : MonoBehaviour
	{
	}

	public class CameraDevice
	{
		public static readonly CameraDevice Instance = new CameraDevice();

		public bool IsActive()
		{
			// In this stub IsActive only follows ObjectTracker.Start and Stop, whereas Vuforia's
			// CameraDevice reports whether the camera itself has been started.
			return TrackerManager.Instance.GetTracker<ObjectTracker>().IsRunning;
		}
	}
}
