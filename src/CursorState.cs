/*
 * Names the five cursor looks: default, impossible and three colors.
 */
namespace Assets.Scripts {
	public enum CursorState {
		Default,
		Impossible,
		Green,
		Yellow,
		Red
	}
}
