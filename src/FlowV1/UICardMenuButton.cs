/*
 * Sets up one card entry in the selection list and styles its play button from the card's id. Init
 * fills the label, highlight badge and background, and wires the click to the supplied callback
 * with this card's data. Init and each later OnEnable end in ButtonIsPlayable. It swaps the button
 * sprite, moves the play button's anchors for some ids and picks its image from
 * cardListPlayButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

namespace FlowV1
{
    [System.Serializable]
    public class UICardMenuButton : MonoBehaviour
    {
        public GameObject rootObject;
        public GameObject playButton;
        public RectTransform rectTransform;
        public CardListMenuConfig cardListPlayButton;

        public Button interactButton;
        public Text buttonLabel;
        public Text downloadProgressLabel;
        public Image backgroundImage;
        public Image highlightImage;
        public Sprite playableButtonSprite;

        public GameObject mainRoot { get { return rootObject; } }

        /// <summary>
        /// Anchor corners applied by SetRightAxis, as fractions of the parent rect.
        /// </summary>
        float xMinRightAxis = 0.5733334f;
        float yMinRightAxis = 0.23f;

        float xMaxRightAxis = 0.9033334f;
        float yMaxRightAxis = 0.54f;

        KM_DATASET_MODEL data, old_dataset;
        UISelectCardList manager;

        public IObservable<bool> Init(KM_DATASET_MODEL _newData, KM_DATASET_MODEL _oldData, Action<KM_DATASET_MODEL> _onInteractFunction, UISelectCardList _manager, Sprite _BGImage)
        {
            return Observable.Create<bool>(observer =>
            {
                buttonLabel.text = _newData.name;

                #region Set Label >> 0=none, 1=hot, 2=new
                // Any value other than 1 or 2, including 0, clears the sprite and makes the image
                // fully transparent so no badge shows.
                switch (_newData.highlight)
                {
                    case 1: highlightImage.sprite = _manager.hotLabelSprtie; break;
                    case 2: highlightImage.sprite = _manager.newLabelSprite; break;
                    default: highlightImage.sprite = null; highlightImage.color = new Color(1, 1, 1, 0); break;
                }
                #endregion

                if (_oldData != null)
                    old_dataset = _oldData;
                data = _newData;
                manager = _manager;


                CheckLabel();
                
                // The lambda reads the data field at click time, so it passes whatever card this
                // button currently holds.
                interactButton.onClick.AddListener(() => _onInteractFunction(data));

                if (_BGImage == null)
                    Debug.Log("null sprite");
                backgroundImage.sprite = _BGImage;


                observer.OnNext(true);
                observer.OnCompleted();

                return Disposable.Empty;
            });
        }

        void GetRectTransform()
        {
            Debug.Log("----- Get Rect Transform");
            rectTransform = playButton.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Instantiate runs OnEnable before Init has stored data, so the first call does nothing.
        /// Later re-enables, such as returning to the card list, refresh the button.
        /// </summary>
        void OnEnable()
        {
            CheckIfDownloading();
        }

        void OnDisable()
        {

        }

        /// <summary>
        /// Every path with data ends in ButtonIsPlayable. A progress entry below 100 gets there one
        /// frame later through DownloadProgressShowCoroutine; the other paths get there at once and
        /// also clear the progress label.
        /// </summary>
        void CheckIfDownloading()
        {
            if (data != null)
            {
                if (DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress.ContainsKey(data.id))
                {
                    if (DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[data.id] < 100)
                        StartCoroutine(DownloadProgressShowCoroutine());
                    else
                    {
                        if (Caching.IsVersionCached(GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + data.filename, data.version))
                            ButtonIsPlayable();
                        else 
                            CheckLabel();

                        downloadProgressLabel.text = string.Empty;
                    }
                }
                else
                {
                    if (Caching.IsVersionCached(GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + data.filename, data.version))
                        ButtonIsPlayable();
                    else
                    {
                        CheckLabel();
                    }
                        

                    downloadProgressLabel.text = string.Empty;
                }

                
            }
        }
        IEnumerator DownloadProgressShowCoroutine()
        {
            yield return null;
            ButtonIsPlayable();
        }

        void ButtonIsPlayable()
        {
            if (data != null)
            {
                interactButton.image.sprite = playableButtonSprite;

                // Uses the fifth character of the id: for an id "XXXX3..." it is "3", which moves
                // the anchors and selects play image 3. Ids shorter than five characters throw
                // ArgumentOutOfRangeException, and a non-digit makes Convert.ToInt32 throw
                // FormatException.
                string stringID = data.id.Substring(4, 1);


                #region Right Axis
                switch (stringID)
				{
					case "0": SetRightAxis(); break;
					case "1": break;
					case "2": break;
					case "3": SetRightAxis(); break;
					case "4": SetRightAxis(); break;
					case "5": break;
					case "6": break;
					default: break;
				}
                #endregion

                SetPlayButtonImage(Convert.ToInt32(stringID));
            }
        }

        void SetRightAxis()
        {
            rectTransform.anchorMax = new Vector2(xMaxRightAxis, yMaxRightAxis);
            rectTransform.anchorMin = new Vector2(xMinRightAxis, yMinRightAxis);
        }

        /// <summary>
        /// cardListPlayButton.cardListData needs an entry at every digit used, or this index
        /// throws.
        /// </summary>
        void SetPlayButtonImage(int id)
        {
            Image buttonImage = playButton.GetComponent<Image>();
            buttonImage.sprite = cardListPlayButton.cardListData[id].sprite;
        }

        void CheckLabel()
        {
            ButtonIsPlayable();
        }
    }
}
