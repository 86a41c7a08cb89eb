using System.Collections.Generic;
using UnityEngine;

public enum Directs
{
    Up, Down, Left, Right
}

/// <summary>
/// A monster that walks the map cell by cell, choosing a random open way where it may turn.
/// </summary>
public class BasicMonter : MonoBehaviour
{
    public bool IsLive = true;
    public float moveSpeed = 2;
    public int Row;
    public int Coll;
    protected BlockScript _target;
    protected Directs _direct;
    protected bool _isFacingRight = true;

    public virtual void Start()
    {
        PosToRowColl();
        _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
    }

    // The next cell is picked on arrival, before moving, so a monster stands on its target for
    // the rest of the frame it arrives in.
    public virtual void Update()
    {
        if (!IsLive)
        {
            return;
        }
        if (Vector2.Distance(transform.position, _target.transform.position) < 0.01f)
        {
            PickNextCell();
        }
        transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, Time.deltaTime * moveSpeed);
        transform.OrderByY();
        PosToRowColl();
    }

    void PickNextCell()
    {
        if (CheckCanDirect())
        {
            var open = new List<Directs>();
            foreach (Directs direct in System.Enum.GetValues(typeof(Directs)))
            {
                if (GetNextBlock(direct).CheckCanMoveToThisCell())
                {
                    open.Add(direct);
                }
            }
            if (open.Count == 0)
            {
                return;
            }
            _direct = open[Random.Range(0, open.Count)];
        }
        if (_direct == Directs.Left && _isFacingRight || _direct == Directs.Right && !_isFacingRight)
        {
            ChangeFacing();
        }
        _target = GetNextBlock(_direct);
        ChangeAnimation();
    }

    BlockScript GetNextBlock(Directs direct)
    {
        return MapController.Instance.GetBlockByRowColl(
            Row + (direct == Directs.Down ? 1 : direct == Directs.Up ? -1 : 0),
            Coll + (direct == Directs.Right ? 1 : direct == Directs.Left ? -1 : 0));
    }

    // Row grows downwards: y = -Row, x = Coll.
    public void PosToRowColl()
    {
        Row = Mathf.RoundToInt(-transform.position.y);
        Coll = Mathf.RoundToInt(transform.position.x);
    }

    // It may choose anew where the way ahead is blocked or a way opens to one side.
    public bool CheckCanDirect()
    {
        bool vertical = _direct == Directs.Up || _direct == Directs.Down;
        return !GetNextBlock(_direct).CheckCanMoveToThisCell()
            || GetNextBlock(vertical ? Directs.Left : Directs.Up).CheckCanMoveToThisCell()
            || GetNextBlock(vertical ? Directs.Right : Directs.Down).CheckCanMoveToThisCell();
    }

    public void ChangeAnimation()
    {
        GetComponent<Animator>().Play("Walk" + _direct);
    }

    public void ChangeFacing()
    {
        _isFacingRight = !_isFacingRight;
        var scale = transform.localScale;
        scale.x = -scale.x;
        transform.localScale = scale;
    }
}
