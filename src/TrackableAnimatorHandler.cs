/*
 * Restarts the Animator's Entry state from the beginning whenever a target is detected or a replay
 * is requested.
 */
using UnityEngine;

public class TrackableAnimatorHandler : MonoBehaviour
{
	public Animator animator;

	public void Init ()
	{
		// Searches this object and its children, inactive ones included; if no Animator is found,
		// PlayAnimation does nothing.
		animator = GetComponentInChildren<Animator> (true);
	}

	void OnEnable ()
	{
		TrackableEvents.OnTargetDetectedE += PlayAnimation;
		TrackableEvents.OnReplayE += PlayAnimation;
	}

	void OnDisable ()
	{
		TrackableEvents.OnTargetDetectedE -= PlayAnimation;
		TrackableEvents.OnReplayE -= PlayAnimation;
	}

	void PlayAnimation ()
	{
		if (animator != null)
			animator.Play ("Entry", -1, 0);
	}
}
