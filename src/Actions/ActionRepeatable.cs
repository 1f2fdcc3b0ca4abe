/*
 * Lists the two repeat modes an action can carry: Immediate and Cooldown.
 */
namespace Assets.Scripts.Actions {
	public enum ActionRepeatable {
		Immediate,
		Cooldown
	}
}
