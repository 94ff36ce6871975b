using System;
using System.IO;
using System.Collections.Generic;

namespace UTRemoteBot
{
    /// <summary>
    /// Keeps the world as seen through the latest synchronous block, plus scores that last across
    /// blocks.
    /// </summary>
    public class GameState
    {
        // How often should we remove old scores? (every CHECK_INTERVAL gets of GAME update)
        private const int CHECK_INTERVAL = 10;

        // List of opposing bots 
        private List<UTBotOppState> oppList = new List<UTBotOppState>();
        // List of inventory items in current update
        private List<UTItemPoint> invList = new List<UTItemPoint>();
        // List of visible nav. points in current update
        private List<UTNavPoint> navList = new List<UTNavPoint>();
        // ID of self bot
        private String selfID = "";
        // List of scores retrieved from GAM update
        private List<UTPlayerScore> scoresList = new List<UTPlayerScore>();
        // Amount of gets of GAM updates since last remove old scores call
        private int checkTime = CHECK_INTERVAL;
        private int fragLimit;

        /// <summary>
        /// Gets the list of bots that are currently visible to the bot.
        /// </summary>
        /// <value></value>
        /// <returns>A list of objects of type UTBotOppState.</returns>
        public List<UTBotOppState> PlayersVisible
        {
            get { return this.oppList; }
        }

        /// <summary>
        /// Gets the items that are visible at a given instance.
        /// </summary>
        /// <value></value>
        /// <returns>A list of objects of type UTItemPoint.</returns>
        public List<UTItemPoint> ItemsVisible
        {
            get { return this.invList; }
        }

        /// <summary>
        /// Gets the nav points that a re visible at a given instance.
        /// </summary>
        /// <value></value>
        /// <returns>A list of objects of type UTNavPoint.</returns>
        
        public List<UTNavPoint> NavPointsVisible
        {
            get { return this.navList; }
        }

        /// <summary>
        /// Gets the current scores of the game.
        /// </summary>
        /// <value></value>
        /// <returns>A list of objects of type UTPlayerScore.</returns>
        public List<UTPlayerScore> CurrentScores
        {
            get { return this.scoresList; }
        }

        /// <summary>
        /// Gets or sets the frag limit.
        /// </summary>
        /// <value>The frag limit.</value>
        internal int FragLimit
        {
            get
            {
                return fragLimit;
            }
            set
            {
                fragLimit = value;
            }
        }

        /// <summary>
        /// Constructor for class GameState.
        /// </summary>
        internal GameState()
        {
        }
        /// <summary>
        /// Updates the game state with the passed in messageQueue messages.
        /// </summary>
        /// <param name="messageQueue">Queue of messages from UT server.</param>
        internal void UpdateGameState(Queue<UTMessage> messageQueue)
        {
            while (messageQueue.Count > 0)
            {
                // Get a message from the server queue and update it
                UTMessage msg = messageQueue.Dequeue();
                this.UpdateGameState(msg);
            }
        }

        /// <summary>
        /// Updates the game state with the passed in message.
        /// </summary>
        /// <param name="msg">Message from the server.</param>
        internal void UpdateGameState(UTMessage msg)
        {
            switch (msg.MessageType)
            {
                case UTMessage.BEGIN:
                    // BEG starts a new block, so the visible players, items and nav points from
                    // the previous block are dropped; scores are kept.
                    this.Clear();
                    break;
                case UTMessage.END:
                    break;
                case UTMessage.PLAYER:
                    UTBotOppState bot = new UTBotOppState(msg);
                    this.oppList.Add(bot);
                    break;
                case UTMessage.SELF: 
                    // Remember the ID of the self bot
                    if(this.selfID.Length == 0)
                        this.selfID = msg.GetStringValue(UTMessage.ID);
                    break;
                case UTMessage.NAVIGATION:
                    UTNavPoint navPoint = new UTNavPoint(msg);
                    this.navList.Add(navPoint);
                    break;
                case UTMessage.INVENTORY:
                    UTItemPoint item = new UTItemPoint(msg);
                    this.invList.Add(item);
                    break;
                case UTMessage.GAME:
                    this.SetScores(msg);
                    // checkTime starts equal to CHECK_INTERVAL, so the first GAM message prunes
                    // scores, and after that every tenth one does.
                    if (checkTime >= CHECK_INTERVAL)
                    {
                        checkTime = 0;
                        this.RemoveOldScores(msg);
                    }
                    checkTime++;
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Clears the invList, oppList and navList.
        /// </summary>
        internal void Clear()
        {
            this.oppList.Clear();
            this.invList.Clear();
            this.navList.Clear();
        }

        /// <summary>
        /// Sets the scores with the list of the Player ID and the score associated with that ID.
        /// Called when the "GAM" server message is received.
        /// </summary>
        /// <param name="msg">GAM server message.</param>
        internal void SetScores(UTMessage msg)
        {
            string[] keys = msg.Keys;
            string[] vals = msg.Values;

            // 0th key = header ID, 1st = header message
            // skip them but get the ID & score values
            for (int i = 2; i < vals.Length; i++)
            {
                String rest = vals[i];
                // Get the last value in the message
                int ind = rest.LastIndexOf(" ");
                String val = rest.Substring(ind).TrimEnd('}');
                String teamname = rest.Substring(0, ind);

                try
                {
                    // Convert the score to a number
                    int num = (int)Convert.ToDouble(val);
                    bool found = false;
                    // See if this ID already exists in the list
                    foreach (UTPlayerScore score in this.scoresList)
                    {
                        // This score is already in the list, so we can just update it
                        if (score.ID == keys[i])
                        {
                            found = true;
                            score.SetScore(num);
                            break;
                        }
                    }

                    // Otherwise, create a new object for your ID and score and add it to the list
                    if (!found)
                    {
                        this.scoresList.Add(new UTPlayerScore(keys[i], teamname, num));
                    }

                }
                catch (Exception)
                {
                    // There was a conversion error, skip this score
                }
            }
        }

        /// <summary>
        /// Removes the old scores that are in our list but are not part of the
        /// score messages, this happens due to a player leaving.
        /// </summary>
        /// <param name="msg">GAM server message.</param>
        private void RemoveOldScores(UTMessage msg)
        {
            string[] keys = msg.Keys;

            // Loop through the scores list and determine which IDs are in the list
            // that were not found in the latest GAM update message, and remove them.
            for (int j = 0; j < scoresList.Count; j++)
            {
                bool found = false;
                for (int i = 2; i < keys.Length; i++)
                {
                    if (keys[i] == scoresList[j].ID)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    scoresList.RemoveAt(j);
                    j--;
                }
            }
            
        }

        /// <summary>
        /// Prints the scores to the console.
        /// </summary>
        /// <param name="output">TextWriter of the console.</param>
        internal void PrintScores(TextWriter output)
        {
            String headerID = "ID";
            String headerName = "Name";
            String headerScore = "Score";

            output.WriteLine("\n\n" + new string('-', 65) + "\n");
            output.WriteLine("End Of Game Scores Were:\n");

            output.WriteLine(headerID.PadRight(40) + " " + headerName.PadRight(20) + " " + headerScore);

            // Sort out the scores in descending order
            scoresList.Sort();

            foreach (UTPlayerScore score in scoresList)
            {
                output.WriteLine(score.ToString() + (score.ID.Equals(selfID, StringComparison.InvariantCultureIgnoreCase) ? "     *YOU*" : ""));
            }
        }

        /// <summary>
        /// Gets the name of the bot from an ID.
        /// </summary>
        /// <param name="botID">The bot ID to check.</param>
        /// <returns>A string representing the name the bot.</returns>
        public string GetBotNameFromID(String botID)
        {
            // Go through our list of scores and determine whether the ID is bot or not
            foreach (UTPlayerScore score in scoresList)
            {
                if (score.ID.Equals(botID, StringComparison.InvariantCultureIgnoreCase))
                {
                    return score.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// Determines whether an ID is a bot ID?
        /// </summary>
        /// <param name="id">The ID to check.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is bot id the specified id; otherwise, <c>false</c>.
        /// </returns>
        public bool IsBot(string id)
        {
            // Go through our list of scores and determine whether the ID is bot or not
            foreach (UTPlayerScore score in scoresList)
            {
                if (score.ID.Equals(id, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
