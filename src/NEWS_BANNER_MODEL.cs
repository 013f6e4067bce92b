/*
 * Serializable news banner entry: an id, an image URL and a link URL.
 */
using UnityEngine;

[System.Serializable]
public class NEWS_BANNER_MODEL
{
    public string id;
    public string imageurl;
    public string linkurl;
}
