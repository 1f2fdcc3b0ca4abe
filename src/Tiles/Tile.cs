namespace Assets.Scripts.Tiles
{
    /// <summary>
    /// The terrain of one map cell (children of the Map on layer 8, or 4 for water). Its type is
    /// set on the prefab or in the scene.
    /// </summary>
    public class Tile : AContextMutable
    {
        public TileType TileType;

        public TileType GetTileType()
        {
            return TileType;
        }
    }
}
