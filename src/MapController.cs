/*
 * Builds the map in Start from Layout: for each character, a block at x = column, y = -row, a wall
 * for '#' and ground otherwise, given its tile's picture, plus a matching Node for pathfinding.
 * The blocks go into GameController's grid, so GameController must have awoken before this Start
 * runs, and GetBlockByRowColl reads that same grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour
{
    public static MapController Instance;

    // One string a row, '#' for a wall and '.' for ground; row r, column c stands at x = c, y = -r.
    public string[] Layout =
    {
        "#######",
        "#..#..#",
        "#..#..#",
        "#.....#",
        "#######",
    };

    // The picture of each kind of tile.
    public List<TileInfor> Tiles;

    public Node[,] Nodes;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Every row is taken to be as long as the first: characters past that length are never
        // read, and a shorter row throws when indexed.
        int rows = Layout.Length, colls = Layout[0].Length;
        GameController.Instance.Blocks = new BlockScript[rows, colls];
        Nodes = new Node[rows, colls];
        for (int row = 0; row < rows; row++)
        {
            for (int coll = 0; coll < colls; coll++)
            {
                var block = new GameObject("Block").AddComponent<BlockScript>();
                block.Row = row;
                block.Coll = coll;
                block.TileName = Layout[row][coll] == '#' ? TileNames.Wall : TileNames.Ground;
                block.transform.position = new Vector3(coll, -row);
                // A tile kind missing from Tiles leaves the block with a null sprite rather than
                // failing.
                block.gameObject.AddComponent<SpriteRenderer>().sprite = Tiles.Find(tile => tile.Name == block.TileName)?.Img;
                GameController.Instance.Blocks[row, coll] = block;
                Nodes[row, coll] = new Node { Row = row, Coll = coll };
            }
        }
    }

    public BlockScript GetBlockByRowColl(int row, int coll)
    {
        // Indices are not checked, so a cell outside the grid throws here.
        return GameController.Instance.Blocks[row, coll];
    }
}
