/*
 * A map cell that counts as walkable only when its tile is Ground.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour
{
    public int Row;
    public int Coll;
    public TileNames TileName;

    public bool CheckCanMoveToThisCell()
    {
        return TileName == TileNames.Ground;
    }
}
