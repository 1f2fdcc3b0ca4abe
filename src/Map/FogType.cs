/*
 * Lists four fog kinds, Fog, Hybrid, Clear and Shadow, valued 0 to 3.
 */
namespace Assets.Scripts.Map {
	public enum FogType {
		Fog,
		Hybrid,
		Clear,
		Shadow
	}
}
