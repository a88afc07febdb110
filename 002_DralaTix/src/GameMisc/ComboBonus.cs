/*
 * Tracks a combo streak that raises a bonus level every ComboCountToIncrementBonus hits, up to
 * MaxBonusCount, and turns the level into points. A miss clears a streak in progress; with no
 * streak in progress, a miss drops one level instead.
 */
using DralaTix.Misc;

namespace DralaTix.GameMisc
{
	public class ComboBonus
	{
		/// <summary>
		/// Defaults are four hits per level and 50 points per level.
		/// </summary>
		public ComboBonus(int maxBonusCount) : this(4, 50, maxBonusCount)
		{
		}

		public ComboBonus(int comboCountToIncrementBonus, int oneBonusPointCount, int maxBonusCount)
		{
			this.ComboCountToIncrementBonus = comboCountToIncrementBonus;
			this.OneBonusPointCount = oneBonusPointCount;
			this.MaxBonusCount = maxBonusCount;
		}

		public IntSecure ComboCountToIncrementBonus;

		public IntSecure OneBonusPointCount;

		public IntSecure MaxBonusCount;

		public IntSecure CurBonusCount
		{
			get;
			private set;
		}

		public IntSecure CurComboCount
		{
			get;
			private set;
		}

		public bool IsBonusFull
		{
			get
			{
				// Uses ==, while IncrementComboCount stops counting at >=.
				return this.CurBonusCount == this.MaxBonusCount;
			}
		}

		public float CurBonusPercent
		{
			get
			{
				return (float)this.CurBonusCount / (float)this.MaxBonusCount;
			}
		}

		public int GetBonusValue()
		{
			// Three levels at 50 points each give 150.
			return this.CurBonusCount * this.OneBonusPointCount;
		}

		public bool IncrementComboCount()
		{
			bool result;
			// Once the bonus is full, further hits are not counted and no level is added.
			if (this.CurBonusCount >= this.MaxBonusCount)
			{
				result = false;
			}
			else
			{
				this.CurComboCount += 1;
				// With a threshold of 4, the fourth hit in a row resets the streak to 0, adds a
				// level and returns true.
				if (this.CurComboCount >= this.ComboCountToIncrementBonus)
				{
					this.CurComboCount = 0;
					this.CurBonusCount += 1;
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		public bool ResetComboCount()
		{
			bool result;
			// Returns true only when a level is lost. A miss right after a level-up, with the
			// streak at 0, costs that level, while a miss mid-streak only loses the streak.
			if (this.CurComboCount == 0 && this.CurBonusCount == 0)
			{
				result = false;
			}
			else if (this.CurComboCount == 0)
			{
				this.CurBonusCount -= 1;
				result = true;
			}
			else
			{
				this.CurComboCount = 0;
				result = false;
			}
			return result;
		}

		public void ResetAll()
		{
			this.CurBonusCount = 0;
			this.CurComboCount = 0;
		}

		public override string ToString()
		{
			return string.Concat(new object[]
			{
				"CurBomboCount: ",
				this.CurComboCount,
				"\nCurBonusCount: ",
				this.CurBonusCount
			});
		}
	}
}
