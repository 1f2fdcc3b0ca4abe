namespace Assets.Scripts.Actions {
	/* Setups the ui afterwards... Should be default if next action does not change. */
	public enum ActionSetup {
		/// <summary>
		/// Default leaves the UI as it is; Demand requires a next action.
		/// </summary>
		Default, /* Can be determined by groupability? */
		Demand /* Needs the next action, usually something like move... or build? */
	}
}
