namespace Assets.Scripts.Enums {
	/// <summary>
	/// How a unit attacks. Melee comes first, so a unit that sets nothing is melee.
	/// </summary>
	public enum AttackType {
		Melee,
		Piercing
	}
}
