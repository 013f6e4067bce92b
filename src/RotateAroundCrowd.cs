/*
 * Walks its object around a looped waypoint list forever: each frame it moves toward the current
 * destination at speed, eases its rotation toward it, and picks the next waypoint once within 0.5
 * units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotateAroundCrowd : MonoBehaviour
{
    public List<WayPoints> destinations = new List<WayPoints>();

    //rotate properties
    public float speed;
    private Vector3 currentDestination;
    private int destinationIndex;
    private float randomPath;

    private Quaternion targetRotation;

    public void Init(List<WayPoints> _destinations, float _speed, int _startIndex)
    {
        // One random value per object, in [-100, 100], shifts every destination along the
        // waypoint's right axis by that percent of its radius: 50 with radius 2 gives 1 unit.
        randomPath = UnityEngine.Random.Range(-100f, 100f);
        destinations = _destinations;
        speed = _speed;
        destinationIndex = _startIndex;

        NextDestination();
        StartCoroutine(RotateAroundCoroutine());
    }

    private IEnumerator RotateAroundCoroutine()
    {

        while (true)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, currentDestination, speed * Time.deltaTime);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, 1f * Time.deltaTime);

            if (Vector3.Distance(transform.localPosition, currentDestination) < .5f)
            {
                NextDestination();
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private Vector3 CalculateCurrentDestination()
    {

        // The index advances before it is read, so the first destination is the waypoint after
        // _startIndex, wrapping to 0 past the end.
        destinationIndex++;
        if (destinationIndex >= destinations.Count)
        {
            destinationIndex = 0;
        }

        return destinations[destinationIndex].transform.localPosition
            + (destinations[destinationIndex].transform.right * ((destinations[destinationIndex].radius * randomPath) / 100));
    }

    private void NextDestination()
    {
        currentDestination = CalculateCurrentDestination();

        //use to smooth rotation
        targetRotation = Quaternion.LookRotation(currentDestination - transform.localPosition);
    }
}
