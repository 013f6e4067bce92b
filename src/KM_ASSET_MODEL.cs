/*
 * Serializable description of one asset: its image target, prefab, per-language audio file names
 * and subtitle reference.
 */
using UnityEngine;

[System.Serializable]
public class KM_ASSET_MODEL
{
    public string imagetarget;
    public string name;
    public string prefabname;
    public string indaudiofilename;
    public string engaudiofilename;    
    public string subtitleid;
    public int arabsubtitlecount;
}
