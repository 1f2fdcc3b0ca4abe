namespace Assets.Scripts.Enums {
	/// <summary>
	/// The buildings a peasant can be ordered to build.
	/// </summary>
	public enum Building {
		Barrack,
		LumberMill,
		TownHall
	}
}
