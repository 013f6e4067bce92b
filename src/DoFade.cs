/*
 * On enable the attached Image tweens to opaque white over transition seconds, and on disable
 * toward clear, using DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DoFade : MonoBehaviour
{
    public float transition;

    void OnEnable()
    {
        GetComponent<Image>().DOColor(Color.white, transition);
    }

    void OnDisable()
    {
        GetComponent<Image>().DOColor(Color.clear, transition);
    }
}
