namespace Assets.Scripts.Map {
	public enum FT {
		Fog,
		Hybrid,
		Clear,
		Shadow
	}
}
