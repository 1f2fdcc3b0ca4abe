namespace Assets.Scripts {
	/// <summary>
	/// Overall match outcome, with Playing while the game is still undecided.
	/// </summary>
	public enum GameState {
		Victory,
		Defeat,
		Playing
	}
}
