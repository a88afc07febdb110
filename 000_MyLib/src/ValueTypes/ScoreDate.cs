using System;

namespace MyLib.ValueTypes
{
    /// <summary>
    /// A score and the date it was made. Sorts highest score first.
    /// </summary>
    [Serializable]
    public struct ScoreDate : IComparable<ScoreDate>
    {
        public int Score;
        public Date Date;

        public ScoreDate(int score, Date date)
        {
            this.Score = score;
            this.Date = date;
        }

        public int CompareTo(ScoreDate other)
        {
            return other.Score.CompareTo(this.Score);
        }
    }
}
