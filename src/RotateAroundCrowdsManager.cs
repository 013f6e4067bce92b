/*
 * Keeps a pool of crowdCount walkers on the waypoint loop: on each enable, existing members are
 * reinitialized and the shortfall is instantiated. Each member starts near a random waypoint with
 * a random speed between minSpeed and maxSpeed, and is handed to RotateAroundCrowd.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotateAroundCrowdsManager : MonoBehaviour
{
    public List<WayPoints> wayPoints = new List<WayPoints>();
    public GameObject[] crowdPrefabs;

    public int crowdCount;
    public CrowdVariables crowdVariables;

    /// <summary>
    /// Shared between InitCrowdObject and RandomSpawnPos: RandomSpawnPos takes the index as a
    /// parameter but reads the radius through this field, which InitCrowdObject sets to the same
    /// value first.
    /// </summary>
    private int randomWayPointIndex;

    private List<GameObject> crowdPool = new List<GameObject>();

    // First time enabled
    private void OnEnable()
    {
        SpawnCrowds();

    }

    private void SpawnCrowds()
    {
        //reposition all crowds obj variables
        for (int i = 0; i < crowdPool.Count; i++)
        {
            InitCrowdObject(crowdPool[i]);
        }

        //Instantiate new crowds obj variables, if the current crowd count lies below crowd count 
        if (crowdPool.Count < crowdCount)
        {
            InstantiateCrowds(crowdCount - crowdPool.Count);
        }
    }

    //instantiate crowd game object
    private void InstantiateCrowds(int _toSpawnCount)
    {
        for (int i = 0; i < _toSpawnCount; i++)
        {
            var crowdObj = Instantiate(PickRandomCrowdPrefab(), transform);
            // Every new instance gets a RotateAroundCrowd before InitCrowdObject looks it up with
            // GetComponent.
            crowdObj.AddComponent(typeof(RotateAroundCrowd));
            InitCrowdObject(crowdObj);

            crowdPool.Add(crowdObj);
        }
    }

    // initialize crowd game object properties
    private void InitCrowdObject(GameObject _crowdObj)
    {
        randomWayPointIndex = Random.Range(0, wayPoints.Count);
        _crowdObj.transform.localScale = Vector3.one;
        // The same random index is both the spawn waypoint and the start index, so a member first
        // heads to the following waypoint.
        _crowdObj.transform.localPosition = RandomSpawnPos(randomWayPointIndex);

        //intialize rotate around crowd assets
        _crowdObj.GetComponent<RotateAroundCrowd>().Init(wayPoints, Random.Range(crowdVariables.minSpeed, crowdVariables.maxSpeed),
            randomWayPointIndex);
    }

    //calculate spawn position, limited by radius
    private Vector3 RandomSpawnPos(int _randPoint)
    {
        // Offsets use the waypoint's radius: x anywhere in plus or minus radius, z only in [0,
        // radius]; for example, radius 3 gives x in [-3, 3] and z in [0, 3].
        return wayPoints[_randPoint].transform.localPosition +
            new Vector3(Random.Range(-1 * wayPoints[randomWayPointIndex].radius, wayPoints[randomWayPointIndex].radius),
                        0, Random.Range(0, wayPoints[randomWayPointIndex].radius));
    }

    //pick random crowd prefab
    private GameObject PickRandomCrowdPrefab()
    {
        return crowdPrefabs[Random.Range(0, crowdPrefabs.Length)];
    }

    [System.Serializable]
    public class CrowdVariables
    {
        public ForbiddenArea forbiddenArea;
        public float minRadius;
        public float maxRadius;
        public float maxSpeed;
        public float minSpeed;
        public Transform targetRotationCore;
    }

    [System.Serializable]
    public class ForbiddenArea
    {
        public Transform minX;
        public Transform maxX;
        public Transform minZ;
        public Transform maxZ;
    }
}
