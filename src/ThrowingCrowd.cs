/*
 * Animates one crowd member's throws. Init faces it toward the center point, resets the count and
 * restarts the checking coroutine. That coroutine throws once after a random wait, then again
 * whenever a randomized delay runs out, until the throw count is reached. Each throw swings the
 * hand by driving its local X Euler angle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThrowingCrowd : MonoBehaviour
{
    public Transform hand;
    public Transform palmNode;

    private GameObject throwObj;

    private float minThrowDelay;
    private float maxThrowDelay;

    private int maxThrowCount;
    private int throwCount;

    private float delay;

    private Vector3 tempEulerAngle;

    public void Init(int _throwCount, float _minThrowDelay, float _maxThrowDelay, Transform _centerPoint)
    {
        maxThrowCount = _throwCount;
        throwCount = 0;
        minThrowDelay = _minThrowDelay;
        maxThrowDelay = _maxThrowDelay;

        delay = RandomizeDelay();

        transform.LookAt(_centerPoint);
        StopAllCoroutines();
        StartCoroutine(CheckThrowingCoroutine());
    }

    private IEnumerator CheckThrowingCoroutine()
    {

        //handle spawn right away
        yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(0f, maxThrowDelay));
        Throw();

        //handle consecutive throwing
        while (throwCount < maxThrowCount)
        {
            delay -= Time.deltaTime;
            if (delay <= 0)
            {
                delay = RandomizeDelay();
                Throw();                
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void Throw()
    {
        throwCount++;
        StartCoroutine(ThrowingCoroutine());
    }

    private IEnumerator ThrowingCoroutine()
    {
        // Two phases: X falls from 359 at 270 degrees per second until at most 180 (about 0.66 s),
        // then restarts at 181 and rises at 180 degrees per second to 360 (about 1 s).
        tempEulerAngle = new Vector3(359f, 0f, 0f);
        hand.localEulerAngles = tempEulerAngle;
        while (tempEulerAngle.x > 180f)
        {
            tempEulerAngle.x -= 270f * Time.deltaTime;
            hand.localEulerAngles = tempEulerAngle;
            yield return new WaitForEndOfFrame();
        }

        tempEulerAngle = new Vector3(181f, 0f, 0f);
        while (tempEulerAngle.x > 180f && tempEulerAngle.x < 360f)
        {
            tempEulerAngle.x += 180f * Time.deltaTime;
            hand.transform.localEulerAngles = tempEulerAngle;
            yield return new WaitForEndOfFrame();
        }
    }

    private float RandomizeDelay()
    {
        return UnityEngine.Random.Range(minThrowDelay, maxThrowDelay);
    }
}
