namespace Assets.Scripts.Supplies
{
    /// <summary>
    /// A gold mine; each trip of a peasant takes 10 gold.
    /// </summary>
    public class Mine : Supply
    {
        public Mine()
        {
            Capacity = 10000;
        }
    }
}
