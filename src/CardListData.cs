/*
 * Holds the sprite for one card list entry, marked serializable so Unity can store it inside a
 * list.
 */
using UnityEngine;

[System.Serializable]
public class CardListData
{
    public Sprite sprite;
}
