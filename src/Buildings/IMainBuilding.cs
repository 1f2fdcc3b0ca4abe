namespace Assets.Scripts.Buildings {
	/// <summary>
	/// Marks a player's main building, the town hall.
	/// </summary>
	public interface IMainBuilding {
	}
}
