namespace DralaTix.Game.WeightScaler {
	/// <summary> 0 based; the levels' difficulty 1..4 minus one. </summary>
	public enum Difficulty {
		Easy = 0,
		Medium = 1,
		Hard = 2,
		VeryHard = 3
	}
}
