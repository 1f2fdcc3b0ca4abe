/*
 * Three allegiance states an object can take: neutral, friendly or enemy.
 */
namespace Assets.Scripts.Objects {
	public enum State {
		Neutral,
		Friendly,
		Enemy
	}
}
