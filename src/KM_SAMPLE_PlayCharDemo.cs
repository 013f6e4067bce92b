/*
 * Sets the "playCharDemo" and "demoDone" flags that KM_SAMPLE_ANIM resets. SendFeedback shows the
 * character and starts its demo on both animators, and SendFeedbackDemoDone clears "playCharDemo"
 * and marks the parent animator's demo as done.
 */
using UnityEngine;

public class KM_SAMPLE_PlayCharDemo : MonoBehaviour
{

	public Animator parentAnim;
	public Animator packagingAnim;
	public GameObject characterDemo;
	public bool replayAnim;

	public void SendFeedback ()
	{
		Debug.LogError ("[KM_SAMPLE] Send feedback");
		characterDemo.SetActive (true);
		parentAnim.SetBool ("playCharDemo", true);
		parentAnim.SetBool ("demoDone", false);
		packagingAnim.SetBool ("playCharDemo", true);
	}

	public void SendFeedbackDemoDone ()
	{
		parentAnim.SetBool ("playCharDemo", false);
		parentAnim.SetBool ("demoDone", true);
		packagingAnim.SetBool ("playCharDemo", false);
	}
}
