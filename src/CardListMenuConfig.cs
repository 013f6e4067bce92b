/*
 * Editor-creatable asset that stores a list of CardListData entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "CreateCardListData")]
public class CardListMenuConfig : ScriptableObject
{
    public List<CardListData> cardListData;
}
