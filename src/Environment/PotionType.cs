/*
 * Distinguishes the two kinds of potion in the environment: rage and healing.
 */
namespace Assets.Scripts.Environment {
	public enum PotionType {
		Rage,
		Healing
	}
}
