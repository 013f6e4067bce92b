/*
 * Keeps a pool of throwing crowd members on an elliptical ring around centerPoint. On every
 * enable, existing members get fresh positions and throw settings, then enough new ones are
 * instantiated to reach crowdCounts. The pool never shrinks, and each member's ThrowingCrowd
 * receives a random throw count, the delay bounds and the center point to face.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowingCrowdManager : MonoBehaviour
{
    public CrowdVariables crowdVariables;
    public SpawnPoint spawnPoint;

    private List<GameObject> crowdPool = new List<GameObject>();

    // First time enabled
    private void OnEnable()
    {
        SpawnCrowds();

    }

    private void OnDisable()
    {
    }

    private void SpawnCrowds()
    {
        //reposition all crowds obj variables
        for (int i = 0; i < crowdPool.Count; i++)
        {
            InitCrowdObject(crowdPool[i]);
        }

        //Instantiate new crowds obj variables, if the current crowd count lies below crowd count 
        if (crowdPool.Count < crowdVariables.crowdCounts)
        {
            InstantiateCrowds(crowdVariables.crowdCounts - crowdPool.Count);
        }
    }

    //instantiate crowd game object
    private void InstantiateCrowds(int _toSpawnCount)
    {
        Debug.Log("xxxx");
        for (int i = 0; i < _toSpawnCount; i++)
        {
            var crowdObj = Instantiate(PickRandomCrowdPrefab(), transform);
            // Prefabs may already carry ThrowingCrowd; adding one only when absent leaves a single
            // instance for GetComponent.
            if (crowdObj.GetComponent<ThrowingCrowd>() == null)
            {
                crowdObj.AddComponent(typeof(ThrowingCrowd));
            }
            InitCrowdObject(crowdObj);

            crowdPool.Add(crowdObj);
        }
    }

    // initialize crowd game object properties
    private void InitCrowdObject(GameObject _crowdObj)
    {
        // Position is set before Init, because Init's LookAt aims at the center from this new
        // spot.
        _crowdObj.transform.localPosition = GetSpawnPosition();
        _crowdObj.transform.localScale = Vector3.one;

        //intialize throwing crowd assets
        _crowdObj.GetComponent<ThrowingCrowd>().Init(GetRandomThrowCount(), crowdVariables.minThrowDelay,
                                            crowdVariables.maxThrowDelay, spawnPoint.centerPoint);
    }

    private int GetRandomThrowCount()
    {
        // +1 because the int Random.Range excludes its max: min 1 and max 3 yield 1, 2 or 3.
        return Random.Range(crowdVariables.minThrowCounts, crowdVariables.maxThrowCounts + 1);
    }

    //calculate spawn position, limited by radius
    private Vector3 GetSpawnPosition()
    {
        // Angle spans a full turn; sine sets x and cosine sets z with separate radius ranges, so
        // members fall on an ellipse: at a quarter turn, z is 0 and x lies in [minRadiusX,
        // maxRadiusX].
        var rand = Random.Range(0f, 100f) / 100f;
        var angle = rand * Mathf.PI * 2;

        var xOffset = Mathf.Sin(angle) * Random.Range(spawnPoint.minRadiusX, spawnPoint.maxRadiusX);
        var zOffset = Mathf.Cos(angle) * Random.Range(spawnPoint.minRadiusY, spawnPoint.maxRadiusY);
        return new Vector3(xOffset, 0, zOffset) + spawnPoint.centerPoint.localPosition;
    }

    //pick random crowd prefab
    private GameObject PickRandomCrowdPrefab()
    {
        // An empty crowdPrefabs list throws, since Range(0, 0) returns 0.
        return crowdVariables.crowdPrefabs[Random.Range(0, crowdVariables.crowdPrefabs.Count)];
    }



    [System.Serializable]
    public class CrowdVariables
    {
        public List<GameObject> crowdPrefabs;
        public GameObject toThrowPrefab;
        public int crowdCounts;
        public int minThrowCounts;
        public int maxThrowCounts;
        public float minThrowDelay;
        public float maxThrowDelay;
    }

    [System.Serializable]
    public class SpawnPoint
    {
        public Transform centerPoint;
        public float minRadiusX;
        public float minRadiusY;
        public float maxRadiusX;
        public float maxRadiusY;
    }
}
