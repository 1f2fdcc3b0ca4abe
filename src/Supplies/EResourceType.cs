namespace Assets.Scripts.Supplies
{
    /// <summary>
    /// Kinds of resource. The names are shown to the player as they are, e.g. "+7 GOLD".
    /// </summary>
    public enum EResourceType
    {
        GOLD,
        WOOD,
        POPULATION
    }
}
