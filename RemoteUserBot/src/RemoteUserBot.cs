using System;
using System.Linq;

namespace UTRemoteBot
{
    /// <summary>
    /// Add code to write a bot and connect it to a GameBotsV2004 server.
    /// Contains the main method to run the code.
    /// Code outline adapted from the UTRemoteBot framework.
    /// </summary>
    public class RemoteUserBot : RemoteBot
    {
        #region Constructor
        /// <summary>
        /// Construct the bot by passing to the UT RemoteBot the name to display for the bot (if viewing in UT), 
        /// its appearance, and the server to connect to
        /// </summary>
        /// <param name="aName">Name to display for the bot in the UT server</param>
        /// <param name="skin">Appearance of the Bot
        /// See UTRemoteBot.BotSkin for appearances available</param> 
        /// <param name="server">Name of the machine running the GameBotsV2004 mod to connect to</param>
        public RemoteUserBot(String aName, BotSkin skin, BotColour colour, String server)
            : base(aName,    // Bot Name 
                    skin,    // Bot body model
                    colour,     // Bot Body colour
                    server)     // PC to connect to      
        { }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// The main Logic of your bot should be written here.        
        /// </summary>
        protected override void PerformActions()
        {
        }
        #endregion
    }
}
