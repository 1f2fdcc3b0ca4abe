namespace Assets.Scripts {
	/// <summary>
	/// Overall match outcome, with Playing while the game is still undecided.
	/// None is what Command holds until a level script sets an outcome.
	/// </summary>
	public enum GameState {
		None,
		Victory,
		Defeat,
		Playing
	}
}
