/*
 * Runs the main flow end to end: the start-up catalogue with and without a reachable server, main
 * menu navigation and Escape, the card list, downloading and reopening a set, serial entry, the
 * content of a found target with audio and subtitles, a camera that will not run, unloading on
 * back, and sharing. Tests send console commands and match lines of the printed screens. To set up
 * a case some of them change GameParam.SERVER_URL, DataManager's catalogue or ES2 files, and one
 * calls a private callback by reflection.
 */
using System.IO;
using System.Linq;
using FlowV1;
using UniRx;
using UnityEngine;
using Xunit;

public class MainFlowTests : PlayerTest
{
	[Fact]
	public void StartUpFetchesTheCatalogueAndShowsTheContinueButton ()
	{
		// Start's output is the Init screen, whose first numbered button is the notification
		// button.
		Assert.Contains ("[1] InitCanvas/notificationButton", Start ());
		Assert.Equal ("KM001_icon", DataManager.Instance.KMDatasetFetcher.GetCardlistIcon ("KM001").name);
		Assert.Empty (DataManager.Instance.spriteList);
		Assert.Contains ("== MainMenu ==", Run ("click notificationButton"));

		// A server banner: its model is kept and its image is in before the fetch reports.
		string server = Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "server")).FullName;
		File.WriteAllText (Path.Combine (server, "news_banner.json"), "[{\"id\":\"7\",\"imageurl\":\"" + GameParam.SERVER_URL + "banners/banner0.png\"}]");
		GameParam.SERVER_URL = new System.Uri (server + "/").AbsoluteUri;
		int spritesWhenFetched = 0;
		// The count is taken at the moment the fetch emits, so a value of 1 shows the image was
		// added before the report.
		new NewsBannerDownloader (null).Fetch ().Subscribe (_ => spritesWhenFetched = DataManager.Instance.spriteList.Count);
		Run ("wait 1");
		Assert.Equal ("7", DataManager.Instance.bannerPropertyList.Single ().id);
		Assert.Equal (1, spritesWhenFetched);
	}

	[Fact]
	public void StartUpWithTheServerUnreachableUsesTheLocalEntries ()
	{
		// A saved catalogue entry is written before start-up, so an unreachable server leaves only
		// that entry and the default banner.
		ES2.Save (new System.Collections.Generic.Dictionary<string, KM_DATASET_MODEL> { { "KM001", new KM_DATASET_MODEL { id = "KM001", name = "Saved" } } }, KMDatasetFetcher.KM_DATASET_TAG);
		Assert.Contains ("[1] InitCanvas/notificationButton", Start (false, "file:///no-such-server/"));
		Assert.Equal ("Saved", DataManager.Instance.KMDatasetFetcher.new_KM_DATASET_MODELs.Single ().name);
		Assert.Equal ("defaultBanner", DataManager.Instance.spriteList.Single ().name);
	}

	[Fact]
	public void MainMenuOpensItsViewsAndEscapeGoesBack ()
	{
		Start ();
		Run ("click notificationButton");
		// The longer path picks the main menu's order button, which only logs the URL it would
		// open.
		Assert.Contains ("[OpenURL] https://www.tokopedia.com/examplestore", Run ("click mainMenu/orderButton"));
		Assert.Contains ("aboutUs/closeButton", Run ("click burgerButton", "click menuPanel/BurgerMenuButton(Clone)"));
		Assert.DoesNotContain ("aboutUs", Run ("click closeButton", "click burgerButton"));
		Assert.Contains ("buttonLabel: Manasik Haji", Run ("click startButton"));
		// Escape steps back from the list to the main menu, and Escape on the main menu opens the
		// quit prompt.
		Assert.Contains ("mainMenu/startButton", Run ("key Escape"));
		Assert.Contains ("quitPromt/noButton", Run ("key Escape"));
		Assert.DoesNotContain ("quitPromt", Run ("click noButton"));
		// Confirming the quit prompt quits, which prints [Quit].
		Assert.Contains ("[Quit]", Run ("key Escape", "click yesButton"));
	}

	[Fact]
	public void CardListShowsEverySetWithItsLabelAndSprites ()
	{
		Start ();
		var screen = Run ("click notificationButton", "click startButton");
		foreach (var line in new[] { "buttonLabel: Manasik Haji", "highlightImage: hotLabelSprtie", "backgroundImage: KM000_list", "playButton: playButton0",
			"buttonLabel: Kartu Sampel", "highlightImage: newLabelSprite", "backgroundImage: KM002_list", "playButton: playButton2" })
			Assert.Contains (line, screen);
	}

	[Fact]
	public void OpeningASetDownloadsItSavesItAndLoadsTheARScene ()
	{
		Start ();
		Assert.Contains ("Downloading... | Please wait", Run ("click notificationButton", "click startButton", "click 2"));
		// Six seconds leave time for the bundle copy, which advances only 32 bytes per frame.
		Assert.Contains ("== ImageTargetScene ==", Run ("wait 6"));
		Assert.True (File.Exists (Path.Combine (Application.persistentDataPath, "KM_DATASET.json")));
		Assert.Equal (3, DataManager.Instance.assetBundleFetcher.assetModelListDictionary ["KM000"].Count);
		Run ("click backButton", "click startButton");
		// The second opening finds the cached folder, so it shows Loading instead of a download.
		Assert.Contains ("Loading", Run ("click 2"));
		Assert.Contains ("== ImageTargetScene ==", Run ("wait 3"));

		// A set whose bundle is not on the server: the failure shows, and Escape goes back to the list.
		Run ("click backButton", "click startButton");
		// Pointing the third set at a missing bundle makes its download fail; Escape then returns
		// to the list, not to the quit prompt.
		DataManager.Instance.KMDatasetFetcher.new_KM_DATASET_MODELs [2].filename = "km009";
		Assert.Contains ("info: Download Gagal!", Run ("click 4"));
		var screen = Run ("key Escape");
		Assert.Contains ("buttonLabel: Kartu Kosong", screen);
		Assert.DoesNotContain ("quitPromt", screen);
	}

	[Fact]
	public void SerialIsUpperCasedAndRefusedByTheLicenceServer ()
	{
		Start ();
		// Each of the four device requests must log exactly one HTTP failure within the three
		// seconds.
		Assert.Equal (4, Run ("send TestSerialNumber GetDevices", "send TestSerialNumber AddDevice", "send TestSerialNumber RemoveDevice", "send TestSerialNumber CheckDevice", "wait 3")
			.Split ('\n').Count (l => l.Contains ("failed : HTTP request failed")));
		Run ("click notificationButton");
		// Typed text is upper-cased in the serial field.
		Assert.Contains ("inputSerialField: \"ABC-123\"", Run ("type inputSerialField abc-123"));
		Assert.Contains ("info: Authentikasi Gagal!", Run ("click inputSerialButton", "wait 3"));
		// After the failure, OK returns to the input prompt, and the upper-cased serial is kept in
		// DataManager.
		Assert.Contains ("inputPromt/inputSerialButton", Run ("click okButton"));
		Assert.Equal ("ABC-123", DataManager.Instance.serialNumberContainer);
	}

	[Fact]
	public void SerialAcceptedIsSaved ()
	{
		Start ();
		Run ("click notificationButton", "type inputSerialField abc-123", "click inputSerialButton");
		// A set must be selected before the success callback, which saves the serial under that
		// set's id, KM000.
		DataManager.Instance.selectDataContainer = DataManager.Instance.KMDatasetFetcher.new_KM_DATASET_MODELs [0];
		typeof(MainMenuUIManager).GetMethod ("CotcInputSerialCallback", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke (Object.FindObjectOfType<MainMenuUIManager> (), new object[] { true });
		Assert.Contains ("info: Authentikasi Sukses!", Run ("wait 1"));
		Assert.Equal ("ABC-123", ES2.Load<string> ("KM000"));
	}

	[Fact]
	public void FoundTargetShowsItsContentAudioAndSubtitles ()
	{
		OpenSet (0);
		var screen = Run ("detect Tawaf");
		Assert.Contains ("trackableUI/replayButton", screen);
		// The Indonesian clip and subtitles come first, and the image moves from frame 0 to frame
		// 1 after two seconds.
		Assert.Contains ("audio KM000-Tawaf/Tawaf(Clone): tawaf_ind", screen);
		Assert.Contains ("subtitle: Tawaf mengelilingi Ka'bah tujuh kali.", screen);
		Assert.Contains ("image KM000-Tawaf/Tawaf(Clone): 0", screen);
		Assert.Contains ("subtitle: Dimulai dari Hajar Aswad.", screen = Run ("wait 2"));
		Assert.Contains ("image KM000-Tawaf/Tawaf(Clone): 1", screen);
		// Switching language restarts with the English clip and subtitle; after two seconds that
		// line is gone, and replay brings it back.
		screen = Run ("click languageButton");
		Assert.Contains ("tawaf_eng", screen);
		Assert.Contains ("subtitle: Tawaf circles the Kaaba seven times.", screen);
		Assert.DoesNotContain ("subtitle: Tawaf circles the Kaaba seven times.", Run ("wait 2"));
		Assert.Contains ("subtitle: Tawaf circles the Kaaba seven times.", Run ("click replayButton"));
		// Losing the target stops the audio and removes the target's UI.
		screen = Run ("lose Tawaf");
		Assert.DoesNotContain ("audio", screen);
		Assert.DoesNotContain ("trackableUI", screen);
	}

	[Fact]
	public void NotificationShowsWhenTheCameraIsNotRunning ()
	{
		// The third set's camera does not start, so a notification shows, and its button quits.
		Assert.Contains ("UI_Notification/notificationWindow: Kamera tidak dapat dijalankan", OpenSet (2));
		Assert.Contains ("[Quit]", Run ("click notificationButton"));
	}

	[Fact]
	public void BackUnloadsTheBundlesAndAnotherCachedSetCanBeSwitchedTo ()
	{
		OpenSet (1);
		Run ("click backButton");
		// Going back unloads every bundle, leaving assetDictionary empty.
		Assert.Empty (DataManager.Instance.assetBundleFetcher.assetDictionary);
		Run ("click startButton", "click 2", "wait 5");
		// Numbers count every button on the screen, so the burger menu's contact entry is the
		// sixth.
		Assert.Contains ("[OpenURL] http://www.cardcompany.example/kontak/", Run ("click burgerButton", "click 6"));
		// The switch button shows the other cached set's icon and makes KM001 the selected set.
		Assert.Contains ("switchSceneButton (KM001_icon)", Run ("click SwitchSceneButton(Clone)", "wait 3"));
		Assert.Equal ("KM001", DataManager.Instance.selectDataContainer.id);
	}

	[Fact]
	public void ShareShowsTheScreenshotAndPostsIt ()
	{
		OpenSet (1);
		// The preview shows the unnamed screenshot sprite by its texture size.
		Assert.Contains ("image FBShare/previewImage: 720x1280", Run ("click fbShareButton"));
		var screen = Run ("click shareButton");
		// Sharing posts to me/photos and closes the preview; the close button also closes it.
		Assert.Contains ("[Facebook] POST me/photos", screen);
		Assert.DoesNotContain ("previewImage", screen);
		Run ("click fbShareButton");
		Assert.DoesNotContain ("previewImage", Run ("click closePreviewButton"));
	}
}
