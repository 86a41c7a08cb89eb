/*
 * Keeps the last-awakened instance reachable statically, with the block grid and player.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public BlockScript[,] Blocks;

    public PlayerScript Player;

    void Awake()
    {
        Instance = this;
    }
}
