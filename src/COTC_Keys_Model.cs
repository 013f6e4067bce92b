/*
 * Serializable holder of named API credentials plus an environment number and a device identifier.
 */
using UnityEngine;

[System.Serializable]
public class COTC_Keys_MODEL
{



    public string name;
    public string APIKey;
    public string APISecret;

    public int enviID;
    public string deviceID;
    
    
}
