namespace Assets.Scripts.Actions {
	/// <summary>
	/// Decides how far an action can be issued to a group of selected units.
	/// </summary>
	public enum ActionGroupable {
		All, /* Every action is possible on the entire group no matter what length or kinds they are */
		Group, /* Only actions that are the same accross the group is possible */
		Single /* No group actions allowed */
	}
}
