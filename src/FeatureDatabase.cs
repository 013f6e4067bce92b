/*
 * Serializable subtitle entry with an id, Indonesian and English lines, their trigger times, and
 * an Arabic flag.
 */
using UnityEngine;

[System.Serializable]
public class FeatureDatabase
{
    public string id;
    public string[] subtitleIndonesia;
    public string[] subtitleEnglish;
    public float[] triggerTimeIndonesia;
    public float[] triggerTimeEnglish;

    public bool isUseArab;
}
