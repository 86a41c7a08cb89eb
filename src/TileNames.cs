/// <summary>
/// The kinds of tile the map is made of: Ground can be walked on, Wall can't.
/// </summary>
public enum TileNames
{
    Ground,
    Wall
}
