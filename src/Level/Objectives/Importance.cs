/*
 * Marks whether a level objective is optional or mandatory to complete.
 */
namespace Assets.Scripts.Level.Objectives {
	public enum Importance {
		Optional,
		Mandatory
	}
}
