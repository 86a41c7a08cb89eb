/*
 * Drives a monster on a grid of blocks toward the player, one neighbouring cell at a time. When
 * the monster is settled on a cell and CheckCanDirect allows, FindPlayer runs an A* search from
 * the monster's node to the player's node and stores the route as blocks in Paths. Update then
 * walks that route, stepping into the adjacent walkable cell in the dominant direction of the next
 * block. When the route runs out or is blocked, it falls back to the base monster's Update. Row,
 * Coll, _target and _pathIndex are shared between Update and FindPlayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class AStarMonster : BasicMonter
{

    /// <summary>
    /// Random tint chosen in Start, used only to draw this monster's route gizmos so routes of
    /// several monsters can be told apart.
    /// </summary>
    public Color myColor;

    /// <summary>
    /// Route produced by FindPlayer; Update treats it as active only while it holds more than one
    /// block.
    /// </summary>
    public List<BlockScript> Paths;

    public int Range = 4;

    /// <summary>
    /// Index of the next route block to aim at; FindPlayer resets it to 1.
    /// </summary>
    private int _pathIndex;

    // Use this for initialization
    public override void Start ()
    {
        myColor = new Color(Random.value, Random.value, Random.value, 0.8f);
        base.Start();
    }
	
	// Update is called once per frame
	public override void Update()
    {

        if (!IsLive)
        {
            return;
        }
        if (Paths.Count > 1)
        {
            // Glide toward the current target cell, then refresh draw order and the grid Row/Coll
            // from the new position.
            transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, Time.deltaTime * moveSpeed);
            transform.OrderByY();
            PosToRowColl();
            // The next decision is made only once the monster has practically reached its current
            // target cell.
            if (Vector2.Distance(transform.position, _target.transform.position) < 0.01f)
            {
                // Advance along the route only if the next block is still walkable; otherwise hand
                // control to the base behaviour and drop the route.
                if (Paths.Count > 1 && GameController.Instance.Blocks[Paths[_pathIndex].Row, Paths[_pathIndex].Coll].CheckCanMoveToThisCell())
                {
                    _target = GameController.Instance.Blocks[Paths[_pathIndex].Row, Paths[_pathIndex].Coll];
                    _pathIndex++;

                    // After the last block has been taken the route is cleared, so the next frame
                    // goes through base.Update.
                    if (_pathIndex >= Paths.Count)
                    {
                        Paths.Clear();
                    }
                }
                else
                {
                    base.Update();
                    Paths.Clear();
                }
                // The larger axis of the offset to the target picks the direction. For example,
                // delX = -2 and delY = 1 gives Left.
                var delX = _target.transform.position.x - transform.position.x;
                var delY = _target.transform.position.y - transform.position.y;
                if (Mathf.Abs(delX) > Mathf.Abs(delY))
                {
                    _direct = delX < 0 ? Directs.Left : Directs.Right;
                }
                else
                {
                    _direct = delY < 0 ? Directs.Down : Directs.Up;
                }
                // The target is then replaced by the adjacent cell in that direction if it is
                // walkable, so each move covers exactly one cell. Returning here skips the re-path
                // check below.
                if (_direct == Directs.Up && MapController.Instance.GetBlockByRowColl(Row - 1, Coll).CheckCanMoveToThisCell())
                {
                    _direct = Directs.Up;
                    Row -= 1;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
                else if (_direct == Directs.Down && MapController.Instance.GetBlockByRowColl(Row + 1, Coll).CheckCanMoveToThisCell())
                {
                    _direct = Directs.Down;
                    Row += 1;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
                else if (_direct == Directs.Left && MapController.Instance.GetBlockByRowColl(Row, Coll - 1).CheckCanMoveToThisCell())
                {
                    if (_isFacingRight)
                    {
                        ChangeFacing();
                    }
                    _direct = Directs.Left;
                    Coll -= 1;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
                else if (_direct == Directs.Right && MapController.Instance.GetBlockByRowColl(Row, Coll + 1).CheckCanMoveToThisCell())
                {
                    if (!_isFacingRight)
                    {
                        ChangeFacing();
                    }
                    _direct = Directs.Right;
                    Coll += 1;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
            }
        }
        else
        {
            base.Update();
        }
        // Recompute the route once the monster is within 0.02 of its target, which is a looser
        // threshold than the 0.01 used above.
        if (Vector2.Distance(transform.position, _target.transform.position) < 0.02f && CheckCanDirect())
        {
            FindPlayer();
        }
    }

    public void FindPlayer()
    {
        // A fresh list replaces the old route rather than clearing it.
        Paths = new List<BlockScript>();
        var nodes = AStarPathFinding.Find(MapController.Instance.Nodes[Row, Coll], MapController.Instance.Nodes[GameController.Instance.Player.Row, GameController.Instance.Player.Coll], null);
        // The node list from Find is reversed before it is stored in Paths.
        nodes.Reverse();
        foreach (var node in nodes)
        {
            Paths.Add(GameController.Instance.Blocks[node.Row, node.Coll]);
        }
        // Starting at 1 means the first entry of the reversed list is never targeted.
        _pathIndex = 1;
    }
    private void OnDrawGizmos()
    {
        // Marks each route block with a small sphere drawn 0.25 above its centre.
        if (Paths != null && Paths.Count > 0)
        {
            for (int i = 0; i < Paths.Count; ++i)
            {
                Gizmos.color = myColor;
                Gizmos.DrawSphere(Paths[i].transform.position + new Vector3(0, 0.25f), 0.1f);
            }
        }
    }
}
