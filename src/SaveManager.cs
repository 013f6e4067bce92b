/*
 * Creates one shared instance on first use; SaveID stores the serial in ES2 with the id as its
 * key.
 */
using UnityEngine;

public class SaveManager
{
	static SaveManager instance;

	public static SaveManager Instance {
		get {
			if (instance == null)
				instance = new SaveManager ();
			return instance;
		}
	}

	public void SaveID (string _id, string _serial)
	{
		ES2.Save (_serial, _id);
		Debug.Log ("<color=green>Saved serial for " + _id + "</color>");
	}
}
