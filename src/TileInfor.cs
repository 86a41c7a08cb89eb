/*
 * Serializable pairing of a sprite with a TileNames value, so Unity can store and edit it as a
 * field.
 */
using UnityEngine;

[System.Serializable]
public class TileInfor {
    public Sprite Img;
    public TileNames Name;
}
