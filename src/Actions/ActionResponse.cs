namespace Assets.Scripts.Actions {
	/*
	This is don't know.... It is used by the manager to determine if the same action is needed to repeated untill a user does a secondary action on the ui.
	Like Attack has a state of single selected multiple selected, show the ui with attack selected, and then include a flag to whether the action should be Immediate or OnAction.
	*/
	public enum ActionResponse {
		/// <summary>
		/// Immediate runs straight away; OnAction waits for a follow-up input on the UI.
		/// </summary>
		Immediate,
		OnAction
	}
}
