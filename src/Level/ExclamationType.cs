/*
 * Three kinds of exclamation marker: sleep, quest and mark.
 */
namespace Assets.Scripts.Level {
	public enum ExclamationType {
		Sleep,
		Quest,
		Mark
	}
}
