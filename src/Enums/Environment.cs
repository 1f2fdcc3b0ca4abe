namespace Assets.Scripts.Enums {
	/// <summary>
	/// The look of a map; picks its set of environment sprites.
	/// </summary>
	public enum Environment {
		Summer
	}
}
