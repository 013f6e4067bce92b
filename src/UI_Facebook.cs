/*
 * Screenshot-and-share panel configured in the inspector. Init hides the preview, initializes
 * FacebookService and wires three buttons: capture, post and close. Capturing shows a background
 * and hides the standard UI until the screenshot stream delivers a texture. It then shows the
 * share group with a preview sprite scaled down from native size and restores the UI. Posting
 * closes the preview only when the service reports success, and closing destroys the stored
 * screenshot texture.
 */
using UnityEngine;
using UnityEngine.UI;
using Master_UI;
using UniRx;
using System;
using System.Collections.Generic;

[Serializable]
public class UI_Facebook
{
    public GameObject facebookShareGroup;
    public GameObject bGScreenShot;
    public List<GameObject> standardUI;
    public Image previewImage;
    public Button fbShareButton;
    public Button shareButton;
    public Button closePreviewButton;

    public void Init() 
    {
        Debug.Log("<color=green>FB init</color>");
        // Runs before the listeners are wired so the panel starts hidden; each Init call adds the
        // listeners again.
        ClosePreview();
        FacebookService.Instance.Init();
        fbShareButton.onClick.AddListener(TakeScreenShot);
        shareButton.onClick.AddListener(PostImageToFB);
        closePreviewButton.onClick.AddListener(ClosePreview);
    }

    public void TakeScreenShot()
    {
        bGScreenShot.SetActive(true);
        for (int i = 0; i < standardUI.Count; i++)
        {
            standardUI[i].SetActive(false);
            Debug.Log("Ilangin UI Called");
        }

        FacebookService.Instance.TakeScreenShotStream().Subscribe(texture => 
        {
            bGScreenShot.SetActive(false);
            facebookShareGroup.SetActive(true);
            previewImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            previewImage.SetNativeSize();
            // The native size is divided by 1.4; for example, 1400x700 becomes 1000x500.
            previewImage.rectTransform.sizeDelta = new Vector2(previewImage.rectTransform.rect.width /1.4f, previewImage.rectTransform.rect.height/1.4f);
            
            for (int i = 0; i < standardUI.Count; i++)
            {
                standardUI[i].SetActive(true);
            }
        });
    }

    public void PostImageToFB()
    {
        // Posts with an empty message; a failed post leaves the preview open so the user can
        // retry.
        FacebookService.Instance.PostScreenShot(string.Empty, isPosted => 
        {
            if (isPosted)
            {
                ClosePreview();
            }
        });
    }

    public void ClosePreview()
    {
        // The texture is destroyed before the reference is cleared, so its memory is released
        // rather than just dropped.
        if (FacebookService.Instance.textureScreenShot != null)
            UnityEngine.Object.Destroy(FacebookService.Instance.textureScreenShot);
        FacebookService.Instance.textureScreenShot = null;
        bGScreenShot.SetActive(false);
        facebookShareGroup.SetActive(false);
    }

    System.Collections.IEnumerator WaitForEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
    }
}
