namespace Assets.Scripts.Enums {
	/// <summary>
	/// How a target stands toward the one who marks it; it picks the colour of the Mark.
	/// </summary>
	public enum Relationship {
		Ally,
		Enemy,
		Neutral
	}
}
