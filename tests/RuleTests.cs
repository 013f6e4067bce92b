/*
 * Checks menu, bundle and popup rules against the running app. Most tests start it through the
 * player, drive it with click and wait commands, then inspect the live objects found with
 * FindObjectOfType. Start must come before Run, since Run only returns what was printed after its
 * own mark. Tests that use UIManager start with the legacy flag, and the last test builds a UIInfo
 * by hand without the player.
 */
using System.Collections.Generic;
using System.Linq;
using FlowV1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : PlayerTest
{
	[Fact]
	public void CardButtonTakesItsPlaySpriteAndAnchorsFromTheIdsFifthCharacter ()
	{
		Start ();
		Run ("click notificationButton", "click startButton");
		// The cards are taken in the order of the list root's children, so index 0 is the first
		// card shown.
		var cards = Object.FindObjectOfType<MainMenuUIManager> ().cardListMenu.listMenuRoot.Cast<Transform> ().Select (t => t.GetComponent<UICardMenuButton> ()).ToList ();
		Assert.Equal (new Vector2 (0.5733334f, 0.23f), cards [0].rectTransform.anchorMin);
		Assert.Equal (new Vector2 (0.9033334f, 0.54f), cards [0].rectTransform.anchorMax);
		Assert.Equal (Vector2.zero, cards [1].rectTransform.anchorMin);
		Assert.Equal ("playButton1", cards [1].playButton.GetComponent<Image> ().sprite.name);
		Assert.Equal (new Color (1, 1, 1, 0), cards [2].highlightImage.color);
		Assert.Null (cards [2].highlightImage.sprite);
	}

	[Fact]
	public void MenuSelectionLabelsFollowTheLocalVersion ()
	{
		Start (true);
		Run ("click notificationButton");
		var menu = Object.FindObjectOfType<UIManager> ().menuSelection;
		// Every server set is at version 2, so the label depends on the local copy. A has no local
		// entry and B has version 0, so both show DOWNLOAD. C at version 1 is older and shows
		// UPDATE. D at version 2 matches and shows PLAY.
		var sets = new[] { "A", "B", "C", "D" }.Select (id => new KM_DATASET_MODEL { id = id, name = id, version = 2 }).ToList ();
		menu.Init (sets, new Dictionary<string, KM_DATASET_MODEL> {
			{ "B", new KM_DATASET_MODEL { version = 0 } }, { "C", new KM_DATASET_MODEL { version = 1 } }, { "D", new KM_DATASET_MODEL { version = 2 } }
		});
		var labels = menu.menuRoot.transform.Cast<Transform> ().Select (t => t.GetComponent<UIMenuSelectionButton> ().updateLabel.text);
		Assert.Equal (new[] { "(DOWNLOAD)", "(DOWNLOAD)", "(UPDATE)", "(PLAY)" }, labels.ToArray ());
	}

	[Fact]
	public void LoadedBundleIsBookedAndItsSubtitlesLookedUp ()
	{
		// Index 0 is sent as "click 2" and followed by a five-second wait, so the bundle is loaded
		// before the checks run.
		OpenSet (0);
		var fetcher = DataManager.Instance.assetBundleFetcher;
		Assert.Equal (999f, fetcher.assetBundleDonwloadProggress ["KM000"]);
		Assert.Equal (new[] { "KM000-Jamarat", "KM000-Mina", "KM000-Tawaf" }, fetcher.GetPrefabs ("KM000").Keys.ToArray ());
		Assert.Empty (fetcher.GetPrefabs ("KM009"));
		Assert.Equal ("SUB_TAWAF", fetcher.GetSubtitleNames ("KM000") ["KM000-Tawaf"]);
		var tawaf = fetcher.GetPrefabs ("KM000") ["KM000-Tawaf"];
		Assert.Single (tawaf.GetComponents<TrackableAudioHandler> ());
		Assert.Equal ("tawaf_eng", tawaf.GetComponent<TrackableAudioHandler> ().engClip.name);
		Assert.Equal (2, tawaf.GetComponent<TrackableSubtitleHandler> ().arabSprites.Count);

		var subtitles = DataManager.Instance.subtitleContentFetcher;
		Assert.True (subtitles.GetSubtitleData ("KM000", "SUB_TAWAF").isUseArab);
		Assert.Null (subtitles.GetSubtitleData ("KM000", "SUB_NONE"));
		Assert.Null (subtitles.GetSubtitleData ("KM001", "SUB_TAWAF"));
		// Lowering the progress to 50 shows that LoadJSON sets it back to 999.
		fetcher.assetBundleDonwloadProggress ["KM000"] = 50;
		subtitles.LoadJSON ("KM000");
		Assert.Equal (999f, fetcher.assetBundleDonwloadProggress ["KM000"]);

		bool unloaded = false;
		// The flag is asserted straight away, so the callback must run before UnloadAllAssetBundle
		// returns.
		fetcher.UnloadAllAssetBundle (() => unloaded = true);
		Assert.True (unloaded);
		Assert.Empty (fetcher.assetDictionary);
	}

	[Fact]
	public void InfoPopupRunsItsCallbackOnce ()
	{
		Start (true);
		Run ("click notificationButton");
		var popup = Object.FindObjectOfType<UIManager> ().infoPopup;
		int calls = 0;
		popup.Promtout ("Unduhan selesai", "OK", () => calls++);
		Assert.Contains ("infoText: Unduhan selesai", Run ("wait 1"));
		// The button no longer appears in the new output after the click.
		Assert.DoesNotContain ("infoButton", Run ("click infoButton"));
		// This second prompt has no callback, so clicking it must leave the count at 1.
		popup.Promtout ("Lagi", "OK");
		Run ("click infoButton");
		Assert.Equal (1, calls);
	}

	[Fact]
	public void InfoDialogShowsOkOnlyWithAFunction ()
	{
		var info = new Flow1.UIInfo { mainRoot = new GameObject ("info"), infoText = new GameObject ("text").AddComponent<Text> (), okButton = new GameObject ("ok").AddComponent<Button> () };
		info.Init ();
		int calls = 0;
		info.Promt ("Tunggu");
		Assert.False (info.okButton.gameObject.activeSelf);
		info.Promt ("Selesai", () => calls++);
		Assert.True (info.okButton.gameObject.activeSelf);
		info.okButton.onClick.Invoke ();
		Assert.Equal (1, calls);
		// Passing a null function hides OK again, but the text is still replaced.
		info.Promt ("Lagi", null);
		Assert.False (info.okButton.gameObject.activeSelf);
		Assert.Equal ("Lagi", info.infoText.text);
	}
}
