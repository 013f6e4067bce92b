/*
 * Static event hub for UI actions such as menus, serial entry, download and loading indicators,
 * scene loading and info pages. Each wrapper raises its event only when it has subscribers, so a
 * call with no subscribers does nothing. Handlers stay attached until they are removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEvents
{
	public delegate void VoidWithoutParams ();
	public delegate void VoidWithBoolParam (bool _val);
	public delegate void VoidWithStringParam (string _val);

	/// <summary>
	/// Passes the newly received datasets as a list and the previously known ones as a dictionary,
	/// leaving any comparison to the subscriber.
	/// </summary>
	public delegate void ShowMenuDelegate (List<KM_DATASET_MODEL> _newData, Dictionary<string, KM_DATASET_MODEL> _oldData);
	public static event ShowMenuDelegate ShowMenuE;
	public static void ShowMenu (List<KM_DATASET_MODEL> _newData, Dictionary<string, KM_DATASET_MODEL> _oldData)
	{
		if (ShowMenuE != null)
			ShowMenuE (_newData, _oldData);
	}

	public static event VoidWithBoolParam PromtSerialE;
	public static void PromtSerial (bool _val)
	{
		if (PromtSerialE != null)
			PromtSerialE (_val);
	}

	public delegate void ShowDownloadDlgt (bool _isShowing, float _percentage);
	public static event ShowDownloadDlgt ShowDownloadE;
	/// <summary>
	/// _percentage defaults to 0, so hiding the indicator needs only the bool.
	/// </summary>
	public static void ShowDownload (bool _isShowing, float _percentage = 0)
	{
		if (ShowDownloadE != null)
			ShowDownloadE (_isShowing, _percentage);
	}

	public static event VoidWithoutParams LoadARSceneE;
	public static void LoadARScene ()
	{
		if (LoadARSceneE != null)
			LoadARSceneE ();
	}

	public static event VoidWithoutParams SelectKMDatasetModelE;
	public static void SelectKMDatasetModel ()
	{
		if (SelectKMDatasetModelE != null)
			SelectKMDatasetModelE ();
	}

	public static event VoidWithBoolParam ShowTrackableUIE;
	public static void ShowTrackableUI (bool _isShowing)
	{
		if (ShowTrackableUIE != null)
			ShowTrackableUIE (_isShowing);
	}

	public static event VoidWithStringParam InputSerialE;
	public static void InputSerial (string _serial)
	{
		if (InputSerialE != null)
			InputSerialE (_serial);
	}

	public static event VoidWithBoolParam ShowLoadingE;
	public static void ShowLoading (bool _val)
	{
		if (ShowLoadingE != null)
			ShowLoadingE (_val);
	}

	public static event VoidWithoutParams AboutUsE;
	public static void AboutUs ()
	{
		if (AboutUsE != null)
			AboutUsE ();
	}

	public static event VoidWithoutParams ContactUsE;
	public static void ContactUs ()
	{
		if (ContactUsE != null)
			ContactUsE ();
	}

	public static event VoidWithoutParams DisclaimerE;
	public static void Disclaimer ()
	{
		if (DisclaimerE != null)
			DisclaimerE ();
	}

	public static event VoidWithoutParams ToStoreE;
	public static void ToStore ()
	{
		if (ToStoreE != null)
			ToStoreE ();
	}
}
