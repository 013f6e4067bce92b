/*
 * A component whose only state is a public float radius that Unity serializes.
 */
using UnityEngine;

public class WayPoints : MonoBehaviour
{
    public float radius;
}
