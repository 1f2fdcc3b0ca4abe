namespace Assets.Scripts.Actions {
	/// <summary>
	/// Fallback order used when the selected units offer different actions.
	/// </summary>
	public enum ActionPerform {
		All, /* If all actions are the same */
		Group, /* If not, of all the actions pick the ones that are the same */
		Single /* If all else fails, just pick one */
	}
}
