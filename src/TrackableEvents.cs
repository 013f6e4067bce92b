/*
 * Static event hub for tracking, language and subtitle signals. Each wrapper raises its event only
 * when it has subscribers, so calling one with no subscribers does nothing. The query wrappers
 * then return false or null instead. Handlers stay attached until removed, because the events are
 * static.
 */
using UnityEngine;

public class TrackableEvents
{
	public delegate void VoidWithoutParams ();
	public delegate bool BoolWithoutParams ();
	public delegate FeatureDatabase FeatureDatabaseDlgt ();
	public delegate void VoidWithBoolParam (bool _val);
	public delegate void VoidWithFeatureDatabaseParam (FeatureDatabase _val);
	public delegate void VoidWithIntParam (int _val);
	public delegate void VoidWithSpriteParam (Sprite _val);

	/// <summary>
	/// ChangeLanguageE and OnChangeLanguageE are separate events, so raising one does not raise the
	/// other.
	/// </summary>
	public static event VoidWithoutParams OnTargetDetectedE;
	public static void OnTargetDetected ()
	{
		if (OnTargetDetectedE != null)
			OnTargetDetectedE ();
	}

	public static event VoidWithoutParams OnReplayE;
	public static void OnReplay ()
	{
		if (OnReplayE != null)
			OnReplayE ();
	}

	public static event VoidWithoutParams ChangeLanguageE;
	public static void ChangeLanguage ()
	{
		if (ChangeLanguageE != null)
			ChangeLanguageE ();
	}

	public static event VoidWithoutParams OnChangeLanguageE;
	public static void OnChangeLanguage ()
	{
		if (OnChangeLanguageE != null)
			OnChangeLanguageE ();
	}

	public static event VoidWithoutParams OnTargetLostE;
	public static void OnTargetLost ()
	{
		if (OnTargetLostE != null)
			OnTargetLostE ();
	}

	public static event BoolWithoutParams IsEnglishE;
	/// <summary>
	/// With several subscribers, every handler runs, but only the last one's return value is
	/// returned.
	/// </summary>
	public static bool IsEnglish ()
	{
		if (IsEnglishE != null) {
			return IsEnglishE ();
		}

		return false;
	}

	public static event VoidWithIntParam OnAssignSpriteE;
	public static void OnAssignSprite (int _index)
	{
		if (OnAssignSpriteE != null)
			OnAssignSpriteE (_index);
	}

	public static event FeatureDatabaseDlgt FeatureDatabaseE;
	/// <summary>
	/// Returns null when nothing is subscribed. With several subscribers, the last handler's result
	/// is returned.
	/// </summary>
	public static FeatureDatabase FeatureDatabase ()
	{
		if (FeatureDatabaseE != null) {
			return FeatureDatabaseE ();
		}

		return null;
	}

	public static event VoidWithFeatureDatabaseParam SetFeatureDatabaseE;
	public static void SetFeatureDatabase (FeatureDatabase _data)
	{
		if (SetFeatureDatabaseE != null)
			SetFeatureDatabaseE (_data);
	}

	public static event VoidWithBoolParam SetIsEnglishE;
	public static void SetIsEnglish (bool _val)
	{
		if (SetIsEnglishE != null)
			SetIsEnglishE (_val);
	}

	public static event VoidWithoutParams OnShowSubtitleE;
	public static void OnShowSubtitle ()
	{
		if (OnShowSubtitleE != null)
			OnShowSubtitleE ();
	}

	public static event VoidWithSpriteParam SetSubtitleSpriteE;
	public static void SetSubtitleSprite (Sprite _subtitle)
	{
		if (SetSubtitleSpriteE != null)
			SetSubtitleSpriteE (_subtitle);
	}

}
