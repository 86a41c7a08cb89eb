using UnityEngine;

/// <summary>
/// The cell the player stands on, which the monsters chase.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public int Row;
    public int Coll;
}
