/*
 * Runs the legacy menu, the downloaded Hajj and sample content, push notifications and the
 * first-run storage notice through console commands, then checks the printed screens and trees. In
 * two places a test reaches into UIManager to accept a serial that the run had reported as not
 * validated, and in others it edits DataManager's catalogue so that a set's bundle cannot be
 * found.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LegacyAndContentTests : PlayerTest
{
	[Fact]
	public void LegacyMenuChecksTheSerialThenLoadsTheSetAndComesBackToTheList ()
	{
		Start (true);
		Run ("click notificationButton");
		// In legacy mode the order button tries to load a DropDown scene, and only the failure
		// message appears.
		Assert.Contains ("Scene 'DropDown' couldn't be loaded", Run ("click orderButton"));
		// Each set not yet downloaded shows (DOWNLOAD), and the list is expected to hold three of
		// them.
		Assert.Equal (3, Run ("click startButton").Split ('\n').Count (l => l.Contains ("updateLabel: (DOWNLOAD)")));
		Run ("click 1", "type inputField km000-abc");
		// Three seconds give the serial check time to finish, and the log shows that it failed.
		var log = Run ("click validateButton", "wait 3");
		Assert.Contains ("Enviroment Manasik Haji", log);
		Assert.Contains ("Serial validated : False", log);
		// Accepting the serial by hand lets the download start when OK is pressed.
		Object.FindObjectOfType<UIManager> ().serialPromt.ValidatedSerial (true);
		Assert.Matches ("proggressText: [0-9]+%", Run ("click okButton"));
		// A "wait 4" command lets the copied bundle finish and the AR scene load.
		Assert.Contains ("== ImageTargetScene ==", Run ("wait 4"));
		var screen = Run ("click backToMainMenu");
		Assert.Contains ("updateLabel: (PLAY)", screen);
		Assert.DoesNotContain ("startButton", screen);

		// A set whose bundle is not on the server: the list comes back.
		DataManager.Instance.KMDatasetFetcher.new_KM_DATASET_MODELs [1].filename = "km009";
		Run ("click 2", "type inputField km001-abc", "click validateButton", "wait 3");
		Object.FindObjectOfType<UIManager> ().serialPromt.ValidatedSerial (true);
		Assert.Contains ("updateLabel: (DOWNLOAD)", Run ("click okButton"));
	}

	[Fact]
	public void HajjContentSpawnsCrowdsThatThrowAndWalk ()
	{
		OpenSet (0);
		Run ("detect Jamarat");
		// Four Pilgrim clones appear under the Jamarat target as soon as it is detected.
		Assert.Equal (4, Run ("tree KM000-Jamarat").Split ('\n').Count (l => l.Contains ("Pilgrim(Clone)")));
		// A "wait 2.5" command runs 75 frames in Host, enough for the pillar to sit at the origin
		// and for the pebble particles to be playing.
		var tree = Run ("wait 2.5", "tree KM000-Jamarat");
		Assert.Contains ("Jumrah Wustha (0.0, 0.0, 0.0)\n", tree);
		Assert.Contains ("pebbles (0.0, 0.0, 0.0), particles playing", tree);
		Run ("lose Jamarat", "detect Mina");
		Assert.Equal (3, Run ("tree KM000-Mina").Split ('\n').Count (l => l.Contains ("Pilgrim(Clone)")));
		Run ("detect Tawaf");
		string before = Run ("tree KM000-Tawaf"), after = Run ("wait 1", "tree KM000-Tawaf");
		Assert.Equal (3, before.Split ('\n').Count (l => l.Contains ("Walker(Clone)")));
		// The walker lines include their positions, so a difference after one second shows that
		// the walkers moved.
		Assert.NotEqual (before.Split ('\n').Where (l => l.Contains ("Walker")), after.Split ('\n').Where (l => l.Contains ("Walker")));
	}

	[Fact]
	public void SampleContentAnswersItsAnimationEventsAndFades ()
	{
		OpenSet (1);
		Run ("detect Package");
		// SendMessage reaches the content's own methods, and the tree prints the Animator's
		// parameters after each one.
		Assert.Contains ("Animator [Entry] playCharDemo=True demoDone=False", Run ("send KM_SAMPLE(Clone) SendFeedback", "tree KM001-Package"));
		Assert.Contains ("playCharDemo=False demoDone=True", Run ("send KM_SAMPLE(Clone) SendFeedbackDemoDone", "tree KM001-Package"));
		Assert.Contains ("character (0.0, 0.0, 0.0), Animator [Entry]", Run ("send KM_SAMPLE(Clone) PlayCharDemo", "tree KM001-Package"));
		// A method that nothing on the object defines gives SendMessage's "has no receiver"
		// message.
		Assert.Contains ("has no receiver", Run ("send KM_SAMPLE(Clone) Dance"));
		Run ("detect Fade");
		// By the time the detect command's frames have run, the fade image has reached full white.
		Assert.Equal (Color.white.ToString (), Object.FindObjectOfType<DoFade> ().GetComponent<UnityEngine.UI.Image> ().color.ToString ());
	}

	[Fact]
	public void PushNotificationsReachTheirHandlers ()
	{
		Assert.Contains ("OneSignal initialised with app id sample-onesignal-app-id", Start ());
		// The word id=7 becomes the additional data {"id":"7"}, and push-open goes to the opened
		// handler.
		Assert.Contains ("[HandleNotificationOpened] message Promo baru, additionalData: {\"id\":\"7\"}", Run ("push-open Promo baru id=7"));
		// A push with no key=value words reaches the received handler with null data.
		Assert.Contains ("[HandleNotificationReceived] Additional Data == null", Run ("push Halo"));
	}

	[Fact]
	public void StorageNoticeShowsOnlyOnTheFirstRun ()
	{
		Start ();
		Assert.Contains ("storageNotificationObject", Run ("click notificationButton"));
		// The notice must not show after a restart in the same process, so whatever records the
		// first run outlasts Host.Stop.
		Host.Stop ();
		Start ();
		Assert.DoesNotContain ("storageNotificationObject", Run ("click notificationButton"));
	}
}
