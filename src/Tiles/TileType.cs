namespace Assets.Scripts.Tiles
{
    /// <summary>
    /// Tile type: decides where units may walk and the colour of the cell on the minimap.
    /// </summary>
    public enum TileType
    {
        Land,
        Wall,
        WallFace,
        Water,
        Forest,
        Dirt,
        Grass,
        GrassDark,
        Stones
    }
}
