using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the app through the player with its own saved-data folder and reads what it prints.
public abstract class PlayerTest : IDisposable
{
	readonly StringWriter output = new StringWriter ();
	/// <summary>
	/// A fresh folder per test keeps saved data from leaking between tests; Dispose deletes it.
	/// </summary>
	readonly string dataFolder = Path.Combine (Path.GetTempPath (), "cards-test-" + Guid.NewGuid ());

	protected PlayerTest ()
	{
		Application.persistentDataPath = dataFolder;
		// Console output is process-wide, so tests in this assembly run one at a time.
		Console.SetOut (output);
	}

	protected string Start (bool _legacy = false, string _serverUrl = null)
	{
		Host.Start (_legacy, _serverUrl);
		return output.ToString ();
	}

	// Runs the commands and returns what they printed.
	protected string Run (params string[] _commands)
	{
		// Only text printed after this mark is returned.
		int mark = output.ToString ().Length;
		foreach (var command in _commands)
			Host.Run (command);
		return output.ToString ().Substring (mark);
	}

	// From start-up to the AR scene of the card at _index in the list.
	protected string OpenSet (int _index)
	{
		Start ();
		// The card at _index is clicked by the name _index + 2, so index 0 clicks "2".
		return Run ("click notificationButton", "click startButton", "click " + (_index + 2), "wait 5");
	}

	public void Dispose ()
	{
		Host.Stop ();
		if (Directory.Exists (dataFolder))
			Directory.Delete (dataFolder, true);
	}
}
