/*
 * Static event hub: each On method raises the same-named event ending in E when it has subscribers
 * and otherwise does nothing, and OnAssignSprite passes its index through. Because the events are
 * static, handlers stay registered across scenes until removed, so subscribers unsubscribe in
 * OnDisable, as KM_HAJI_OBJ12_CrowdsManager does.
 */
using UnityEngine;

public class GameEvent : MonoBehaviour
{
    public delegate void TargetImageDetected();
    public delegate void TargetImageLost();
    public delegate void Replay();
    public delegate void ChangeLanguage();
    public delegate void AssignSprite(int index);
    public delegate void ShowScannerArea();

    public static event TargetImageDetected OnTargetDetectedE;
    public static event TargetImageLost OnTargetLostE;
    public static event Replay OnReplayE;
    public static event ChangeLanguage OnChangeLanguageE;
    public static event AssignSprite OnAssignSpriteE;
    public static event ShowScannerArea OnShowScannerAreaE;

    public static void OnTargetDetected()
    {
        // The null check matters: invoking an event with no subscribers would throw a
        // NullReferenceException.
        if (OnTargetDetectedE != null)
        {
            OnTargetDetectedE();
        }
    }

    public static void OnTargetLost()
    {
        if (OnTargetLostE != null)
        {
            OnTargetLostE();
        }
    }

    public static void OnReplay()
    {
        if (OnReplayE != null)
        {
            OnReplayE();
        }
    }

    public static void OnChangeLanguage()
    {
        if (OnChangeLanguageE != null)
        {
            OnChangeLanguageE();
        }
    }

    public static void OnAssignSprite(int index)
    {
        if (OnAssignSpriteE != null)
        {
            OnAssignSpriteE(index);
        }
    }

    public static void OnShowScannerArea()
    {
        if (OnShowScannerAreaE != null)
        {
            OnShowScannerAreaE();
        }
    }
}
