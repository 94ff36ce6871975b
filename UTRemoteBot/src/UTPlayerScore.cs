using System;

namespace UTRemoteBot
{
    /// <summary>
    /// An object modelling the score of a visiable player of the game environment.
    /// </summary>
    public class UTPlayerScore : IComparable<UTPlayerScore>
    {
        /// <summary>
        /// The player's ID, and the tie-breaker when sorting.
        /// </summary>
        private string id;
        /// <summary>
        /// Display name.
        /// </summary>
        private string name;
        /// <summary>
        /// Can be changed later through SetScore.
        /// </summary>
        private int score;

        /// <summary>
        /// Gets this players ID.
        /// </summary>
        public string ID
        {
            get { return id; }
        }

        /// <summary>
        /// Gets this players name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets this players score.
        /// </summary>
        public int Score
        {
            get { return score; }
        }

        /// <summary>
        /// Constructor for the UTPlayerScore object.
        /// </summary>
        internal UTPlayerScore(string id, string name, int score)
        {
            // Stores the ID.
            this.id = id;
            // Stores the name.
            this.name = name;
            // Initial score.
            this.score = score;
        }

        /// <summary>
        /// Changing the score changes the sort order.
        /// </summary>
        internal void SetScore(int newScore)
        {
            // Replaces the score.
            score = newScore;
        }

        /// <summary>
        /// Override of the System.Object.ToString method.
        /// </summary>
        public override string ToString()
        {
            // Fixed-width columns: the ID is padded to 40 characters and the name to 20. Longer
            // values are not cut and push the columns out.
            return id.PadRight(40) + " " + name.PadRight(20) + " " + score;
        }

        #region IComparable Members
        /// <summary>
        /// Allows objects of this type to be compared, so that they can be sorted using Array.Sort(), etc.
        /// </summary>
        public int CompareTo(UTPlayerScore other)
        {
            // Sorts in descending order, so the higher score comes first. For example, 10 sorts
            // before 5.
            if (this.score > other.score)
            {
                // This one has the higher score.
                return -1;
            }               
            else if (this.score < other.score)
            {
                // This one has the lower score.
                return 1;
            }
            else
            {
                // On equal scores, sorts by ID with a culture-sensitive string compare.
                return this.id.CompareTo(other.id);
            }      
        }

        #endregion
    }
}
