namespace Assets.Scripts.Enums {
	/// <summary>
	/// Key of a Selectable's behaviour table; each ABehavior reports its own kind.
	/// </summary>
	public enum Behavior {
		Move,
		Follow,
		Interact,
		Attack,
		AttackMove,
		Guard,
		Chop,
		Mine,
		Build,
		BuildUnit,
		Cast,
		Pick
	}
}
