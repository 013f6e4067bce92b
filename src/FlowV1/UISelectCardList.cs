/*
 * Fills the card list with one button per dataset model and supplies the hot and new badge sprites
 * those buttons read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;

namespace FlowV1
{
    [System.Serializable]
    public class UISelectCardList : IUIView
    {
        public GameObject objectRoot;
        public Transform listMenuRoot;
        public ScrollRect scroollrect;
        public GameObject cardMenuPrefab;

        public Sprite newLabelSprite;
        public Sprite hotLabelSprtie;

        public GameObject mainRoot { get { return objectRoot; } }

        public IObservable<bool> Init(List<KM_DATASET_MODEL> _newData, Dictionary<string, KM_DATASET_MODEL> _oldData, Action<KM_DATASET_MODEL> _selectCardFunc)
        {
            return Observable.Create<bool>(observer =>
            {
                // An empty list adds no buttons but still emits true, so the startup chain
                // continues.
                if (_newData.Count > 0)
                {
                    for (int i = 0; i < _newData.Count; i++)
                    {
                        GameObject temp = GameObject.Instantiate(cardMenuPrefab, listMenuRoot);
                        // Each card's Init is subscribed at once so its setup runs now. The
                        // old-data argument is always null here, and the background comes from the
                        // fetcher's card list texture for the id.
                        temp.GetComponent<UICardMenuButton>().Init(
                            _newData[i],
                            null,
                            _selectCardFunc,
                            this,
                            DataManager.Instance.KMDatasetFetcher.GetCardlistTexture(_newData[i].id)).Subscribe();
                    }

                }
                observer.OnNext(true);
                observer.OnCompleted();
                return Disposable.Empty;
            });
        }
    }
}
