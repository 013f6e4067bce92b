/*
 * Drives a sample demo with three animators. Awake clears the parent animator's "playCharDemo" and
 * "demoDone" flags, and Start hides the character. PlayPackAnim resets that state and restarts the
 * packaging "Entry" state, while PlayCharDemo shows the character and plays its "Entry" state.
 */
using UnityEngine;

public class KM_SAMPLE_ANIM : MonoBehaviour
{
	public GameObject characterDemo;
	public Animator packagingAnim;
	public Animator characterAnim;
	public Animator parentAnim;

	void Awake ()
	{
		parentAnim.SetBool ("playCharDemo", false);
		parentAnim.SetBool ("demoDone", false);
	}

	void Start ()
	{
		characterDemo.SetActive (false);

	}

	public void PlayPackAnim ()
	{
		parentAnim.SetBool ("playCharDemo", false);
		parentAnim.SetBool ("demoDone", false);
		characterDemo.SetActive (false);
		packagingAnim.Play ("Entry");
	}

	public void PlayCharDemo ()
	{
		characterDemo.gameObject.SetActive (true);
		characterAnim.Play ("Entry");
	}

	public void AnimationBuffer ()
	{

	}
}
