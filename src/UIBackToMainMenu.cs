/*
 * Marks the return from AR, then loads MainMenu only after all asset bundles are unloaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIBackToMainMenu : MonoBehaviour {
	public void BackToMainMenu () {
		GameManager.Instance.isBackFromARScene = true;
		DataEvents.UnloadAllAssetBundle(LoadScene);
	}

	void LoadScene()
	{
		SceneManager.LoadScene ("MainMenu");
	}
}
