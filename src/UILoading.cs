/*
 * Animates a "Loading" label with dots until it is stopped or a newer run takes over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UILoading{
    public GameObject root;
    public Text loadingLabel;


    private bool isLoading;
    private int currentTick;
    public IEnumerator TickCoroutine () {
		root.SetActive(true);

		isLoading = true;
		// Each run takes a new ticket number. A later call to TickCoroutine makes every older loop
		// exit at its next check, so only one animation runs at a time.
		int _tick = ++currentTick;

		while(isLoading && _tick == currentTick){
			switch (loadingLabel.text) {
				case "Loading" :
					loadingLabel.text = "Loading.";
					break;
				case "Loading." :
					loadingLabel.text = "Loading..";
					break;
				case "Loading.." :
					loadingLabel.text = "Loading...";
					break;
				// Any text outside the cycle, including the first text shown, restarts at
				// "Loading". The cycle is then ".", "..", "..." and back.
				default :
					loadingLabel.text = "Loading";
					break;
			}
			// Uses real time, so the animation keeps going when timeScale is 0.
			yield return new WaitForSecondsRealtime(1f);
		}
    }

	public void StopLoading () {
		// The loop only sees this flag at its next check, up to one second later; the root is
		// hidden at once.
		isLoading = false;
		root.SetActive(false);
	}
}
