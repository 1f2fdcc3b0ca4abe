namespace Assets.Scripts.Enums {
	/// <summary>
	/// The side a player, unit or sprite set belongs to.
	/// </summary>
	public enum Race {
		Human,
		Chaos
	}
}
