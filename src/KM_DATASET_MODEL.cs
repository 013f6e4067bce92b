/*
 * Serializable dataset record: identity, description, file name and integer version, plus dataset
 * name and version strings, a database id, a highlight value and a shop link.
 */
using UnityEngine;

[System.Serializable]
public class KM_DATASET_MODEL
{
    public string id;
    public string name;
    public string description;
    public string filename;
    public int version;
    public string datasetname;
    public string datasetversion;
    public int cotcdatabaseid;
    public int highlight;
    public string shoplink;
}
