/*
 * Scene-level controller for the menu UI. It reacts to UIEvents while enabled and switches between
 * four exclusive views: the main menu, the menu list, the serial prompt and the AR UI. Loading,
 * download and info popups are kept outside that view set, so switching views never hides them.
 * The flow runs from Start to the dataset list, where a click prompts for a serial. The serial is
 * validated through CotcEvents and the serial prompt receives the result. A confirmed selection
 * hides all views and loads the asset bundle.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// UIManager script for controlling all UI
/// </summary>
public class UIManager : MonoBehaviour {
	public UIMainMenu mainMenu;
	public UIMenuSelection menuSelection;
	public UILoading loading;
	public UIDownloadProggress download;
	public UIPromtSerialKey serialPromt;
	public UIInfoPopup infoPopup;
	public UIARScene ARScene;

	/// <summary>
	/// Only the views in this list are hidden by DisposeAllView.
	/// </summary>
	List<IUIView> views;

	void OnEnable () {
		UIEvents.ShowLoadingE += LoadingHandler;
		UIEvents.ShowMenuE += ShowMenuList;
		UIEvents.PromtSerialE += PopupSerial;
		UIEvents.ShowDownloadE += ShowDownloadHandler;
		UIEvents.LoadARSceneE += GoToARScene;
		UIEvents.InputSerialE += ValidateSerial;
	}

	void OnDisable () {
		UIEvents.ShowLoadingE -= LoadingHandler;
		UIEvents.ShowMenuE -= ShowMenuList;
		UIEvents.ShowDownloadE -= ShowDownloadHandler;
		UIEvents.PromtSerialE -= PopupSerial;
		UIEvents.LoadARSceneE -= GoToARScene;
		UIEvents.InputSerialE -= ValidateSerial;
	}


	void Awake () {
		views = new List<IUIView>{
			mainMenu,
			menuSelection,
			serialPromt,
			ARScene
		};
		mainMenu.Init(StartButtonFunction, OrderFunction);
		serialPromt.Init(SelectKMDATASETModel);
		infoPopup.Init();
		// The argument type picks the no-argument ShowMenuList overload, which shows the list
		// without rebuilding it.
		ARScene.Init(ShowMenuList);
		InitCotc();
 
		// When returning from the AR scene the main menu is skipped and the dataset list is built
		// directly.
		if(!GameManager.Instance.isBackFromARScene){
			ShowView(mainMenu);
		}else{
			StartButtonFunction();
		}

			
	}

	void StartButtonFunction () {
		ShowMenuList(DataEvents.GetNewKMDataset (), DataEvents.GetOldKMDataset ());
	}

	void OrderFunction(){
		UnityEngine.Debug.Log("order");
		Application.LoadLevel("DropDown");
	}

	void LoadingHandler (bool _isLoading) {
		if (_isLoading) {
			// A new coroutine is started on each call; UILoading's tick counter ends the earlier
			// one.
			StartCoroutine(loading.TickCoroutine());
		} else {
			loading.StopLoading();
		}
	}

	void ShowDownloadHandler (bool _isShowing, float _proggress = 0f) {
		if(_isShowing) {
			download.ShowLoading(_proggress);
		} else {
			download.DisposeLoading();
		}
	}

	void ShowMenuList (List<KM_DATASET_MODEL> _newData, Dictionary<string, KM_DATASET_MODEL> _oldData) {
		ShowView (menuSelection);
		// The view is activated before it is filled with buttons.
		menuSelection.Init(_newData, _oldData);
	}

	void DisposeAllView () {
		for (int i = 0; i < views.Count; i ++) {
			views[i].mainRoot.SetActive(false);
		}
	}

	void ShowView (IUIView _view) {
		DisposeAllView();
		_view.mainRoot.SetActive(true);
	}

	void PopupSerial (bool _val){
		Debug.Log("Promt serial");
		// The prompt is asked for input even when _val is false.
		serialPromt.mainRoot.SetActive (_val);
		serialPromt.PromtInputSerial();
	}

	void ValidateSerial (string _serialNumber){
		// The environment ID comes from the dataset button that raised the prompt.
		CotcEvents.SelectEnviromentID(DataManager.Instance.currentSelectedCOTCKeys.enviID, _serialNumber);
	}

	void GoToARScene () {
		UIEvents.ShowLoading(true);
		SceneManager.LoadScene("ImageTargetScene");
	}
	void ShowMenuList () {
		ShowView (menuSelection);
	}

	void SelectKMDATASETModel () {
		DisposeAllView();
		DataEvents.LoadAssetBundle();
	}

	void InitCotc () {
		CotcEvents.CotcCallback(CotcCallback);
	}

	void CotcCallback (bool _isSuccess) {
		serialPromt.ValidatedSerial(_isSuccess);
	}

	void PromInfo (string _infoText, string _buttonCaption, System.Action _callback = null) {
		infoPopup.Promtout (_infoText, _buttonCaption, _callback);
	}
}
