namespace Assets.Scripts.Enums {
	/// <summary>
	/// Kind of a SelectGroup. Command splits the selection into Subgroup groups, one per unit or
	/// building type.
	/// </summary>
	public enum SelectGroupType {
		Type,
		Subgroup
	}
}
