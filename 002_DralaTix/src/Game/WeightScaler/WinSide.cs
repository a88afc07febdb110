namespace DralaTix.Game.WeightScaler {
	/// <summary> The heavier side of a seesaw, or Equal when it balances. </summary>
	public enum WinSide {
		Left,
		Right,
		Equal
	}
}
