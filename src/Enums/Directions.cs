namespace Assets.Scripts.Enums {
	/// <summary>
	/// The eight facings of a unit sprite, clockwise from Up.
	/// </summary>
	public enum Directions {
		Up,
		UpRight,
		Right,
		DownRight,
		Down,
		DownLeft,
		Left,
		UpLeft
	}
}
