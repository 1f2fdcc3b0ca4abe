namespace Assets.Scripts.Enums {
	/// <summary>
	/// What a unit is doing right now. Deciding waits for a path, Waiting is the short pause
	/// before a blocked step is tried again.
	/// </summary>
	public enum State {
		Idle,
		Move,
		Attack,
		Cast,
		Chopping,
		Deciding,
		Waiting,
		Stunned,
		Die
	}
}
