using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace UTRemoteBot
{
    /// <summary>
    /// The main abstract base class you need to inherit from; it provides the core foundations for a remote bot.
    /// </summary>
    /// <remarks>
    /// <para>The RemoteBot class is the core class required to get you bot running. It provides two constructors and
    /// several properties and methods for inspection and control.</para>
    /// <para>Your bot should inherit from this base class, like in the example below, and implement all abstract methods -
    /// it doesn't need to override any other methods but you may wish to do so. Once you've done that, add an instance  
    /// of your class to the Program.cs file and start the bot running! It's that easy.</para>
    /// <para>You might wish to create multiple classes to work with each other in your bot project, but your bot must 
    /// only inherit from RemoteBot once. For example, consider the following set up of classes to model the fears/desires 
    /// of a bot and the emotions it can feel; each has its own class but only MyBot inherits from RemoteBot.</para>
    /// <example>
    /// The next example is minimalistic implementation of a working bot that follows the player.
    /// <code>
    /// using System;
    /// using UTRemoteBot;
    /// 
    /// class MyFearBehaviour
    /// {
    ///		public bool scaredOfEnemyBots = true, 
    ///				trapBotInEmptyRoom = false;
    /// }
    /// 
    /// class MyEmotionMap
    /// {
    /// 	private bool boredom = false, 
    ///				emotionalRage = true;			
    /// }
    /// 
    /// class MyBot : RemoteBot
    /// {
    /// 	private MyFearBehaviour fears;
    /// 	private MyEmotionMap emotions;
    ///
    /// 	public MyBot(string serverName): base("MyBot007", BotSkin.LanguageDud, BotColour.Red, serverName)
    /// 	{
    /// 		fears = new MyFearBehaviour();
    /// 		emotions = new MyEmotionMap();
    /// 	}
    /// 
    /// 	protected override void PerformActions()
    /// 	{	
    /// 		string playerID = CurrentGameState.PlayerPawnType;
    /// 		BotCommands.RunTo(playerID);
    /// 	}
    /// }
    /// </code>
    /// </example>
    /// </remarks>
    public abstract class RemoteBot
    {
        /// <summary>
        /// Used only during startup to read the map. It is disconnected once parsing finishes.
        /// </summary>
        UTVisConnection visCommunicator; //An instance of the world connection object.
        /// <summary>
        /// Stays open for the whole game. The message loop runs only while it is connected.
        /// </summary>
        UTConnection gameCommunicator; //An instance of the game connection object.
        // Those two might not be worth storing in the RemoteBot class as they are 
        // only required within the private methods, but maybe it's a good idea for
        // later on.

        string agentName; //The name of this agent.
        /// <summary>
        /// Sent as an integer in the INIT command.
        /// </summary>
        BotSkin agentSkin; // The skin (gender+race) of the bot.
        /// <summary>
        /// Sent as an integer team number in the INIT command.
        /// </summary>
        BotColour agentColour; //The desired colour of this agent.
        /// <summary>
        /// Derived from the executable's last write time, so bots started from the same build get
        /// the same value.
        /// </summary>
        string uniqueID; // An ID String that should be unique for each Bot (anticipating problems in MultiAgent games)
        /// <summary>
        /// Filled once from the map server before the game connection opens.
        /// </summary>
        UTMap map; //The internal map instance, for access to the map contents.
        /// <summary>
        /// Created from an empty message and then updated by SLF messages.
        /// </summary>
        UTBotSelfState myState; //The internal instance representing this bot.
        /// <summary>
        /// Updated by the message loop, and cleared on disconnect.
        /// </summary>
        GameState currentState; //The current state of the game the bot is connected to.
        /// <summary>
        /// Stays null if either connection fails, and DisconnectFromServer checks for that.
        /// </summary>
        Thread messageLoopThread;

        /// <summary>
        /// Output is written only when the level is above None.
        /// </summary>
        OutputLevel outputLevel; //Affects how much output is written. Default High.
        /// <summary>
        /// Console.Out is used when no writer is supplied.
        /// </summary>
        TextWriter output; //Where all output will be written. Default Console.Out.

        /// <summary>
        /// Stays null if connecting fails, because it is created only after both connections
        /// succeed.
        /// </summary>
        BotCommands botCommands; //A collection of aliased commands to simplify common operations.
        /// <summary>
        /// This method is where you should place all the control actions for your bot.
        /// </summary>
        protected abstract void PerformActions();

        /// <summary>
        /// The map for this level which you can use for finding locations in the world.
        /// </summary>
        protected UTMap LevelMap
        {
            // Filled before any subclass code runs, because the constructor parses the map first.
            get
            {
                return map;
            }
        }

        /// <summary>
        /// Performance actions without referring to a complicated API.
        /// </summary>
        protected BotCommands BotCommands
        {
            // Null if the constructor aborted on a failed connection.
            get
            {
                return botCommands;
            }
        }

        /// <summary>
        /// The state all the visible active entities in the game. 
        /// </summary>
        protected GameState CurrentGameState
        {
            // Updated on the message-loop thread, just before PerformActions runs.
            get
            {
                return currentState;
            }
        }

        /// <summary>
        /// The state your bot can use to inspect its own body.
        /// </summary>
        protected UTBotSelfState Self
        {
            // Updated from SLF messages on the message-loop thread.
            get
            {
                return myState;
            }
        }

        /// <summary>
        /// The Output stream for this bot.
        /// </summary>
        protected TextWriter Output {
            // Either the writer passed to the constructor or Console.Out.
            get
            {
                return output;
            } 
        }

        /// <summary>
        /// The only constructor, with overloads.
        /// </summary>
        public RemoteBot(string name, BotSkin skin, BotColour colour, string server)
            : this(name, skin, colour, server, null, OutputLevel.High) { }

        /// <summary>
        /// The only constructor, with overloads.
        /// </summary>
        public RemoteBot(string name, BotSkin skin, BotColour colour, string server, OutputLevel outputLevel)
            : this(name, skin, colour, server, null, outputLevel) { }


        // A Queue to collect received server messages:
        private Queue<UTMessage> messageQueue = new Queue<UTMessage>(UTConnection.MAX_MESSAGES);
        /// <summary>
        /// Declared with the same capacity as messageQueue.
        /// </summary>
        private Queue<UTMessage> messageQueueASync = new Queue<UTMessage>(UTConnection.MAX_MESSAGES);

        /// <summary>
        /// The only constructor, with overloads.
        /// </summary>
        /// <param name="name">Name of the bot.</param>
        /// <param name="skin">Bot skin.</param>
        /// <param name="colour">Team colour of the bot.</param>
        /// <param name="outputWriter">The output stream, defaults to Console.Out</param>
        /// <param name="outputLevel">The level of output during connection.</param>
        public RemoteBot(string name, BotSkin skin, BotColour colour, string server, TextWriter outputWriter, OutputLevel outputLevel)
        {         
            // A null writer falls back to the console.
            if (outputWriter != null)
                output = outputWriter;
            else
                output = Console.Out;

            // Must be set before the connections are created, because they receive it.
            this.outputLevel = outputLevel;
            // This file time is the source of uniqueID below.
            DateTime dt = System.IO.File.GetLastWriteTime(Application.ExecutablePath);

            //This is useful when using multiple bots to distinguish them from each other.
            uniqueID = dt.ToFileTime().ToString();
            // The name is sent in INIT, and its length sizes the banner.
            agentName = name;
            // Stored for the INIT command.
            agentSkin = skin;
            // Stored for the INIT command.
            agentColour = colour;

            // The state objects must exist before the map and connections use them.
            currentState = new GameState();
            // Created from an empty message. Its location stays unset until the first SLF update.
            myState = new UTBotSelfState(new UTMessage(""));
            // The map holds the bot's state so the parameterless nearest-point queries can measure
            // from its location.
            map = new UTMap(myState);

            // Game commands and events use port 3000.
            gameCommunicator = new UTConnection(server, 3000, output, outputLevel);
            // Map data uses port 3001.
            visCommunicator = new UTVisConnection(server, 3001, output, outputLevel);

            // The banner dashes are the name length plus 19. For example, a 5-character name gives
            // 24 dashes.
            if (this.outputLevel > OutputLevel.None)
            {
                // Top line of the banner.
                output.WriteLine(new string('-', agentName.Length + 19));
                // Prints the bot's name.
                output.WriteLine("  UT Remote Bot: " + agentName);
                // Bottom line of the banner.
                output.WriteLine(new string('-', agentName.Length + 19));
            }

            // Connect to the servers, abort on errors...
            if (!(ConnectToMapServer() && ConnectToGameServer()))
            {
                // The && short-circuits, so the game server is never contacted if the map could
                // not be loaded.
                if (this.outputLevel > OutputLevel.None)
                    output.WriteLine("Shutting Down Bot.");
                // Returns with no commands and no message thread. The object stays alive but
                // inactive.
                return;
            }

            // Created only after the map is populated and the game connection is live.
            botCommands = new BotCommands(gameCommunicator, map, myState);

            // Events and PerformActions run on this thread, not the caller's thread.
            ThreadStart messageLoopStart = new ThreadStart(MessageLoop);
            // Kept so DisconnectFromServer can abort it.
            messageLoopThread = new Thread(messageLoopStart);

            // Nothing runs on this thread until both connections have succeeded.
            messageLoopThread.Start();
        }

        /// <summary>
        /// Reads the map dump once and then closes the map connection.
        /// </summary>
        private bool ConnectToMapServer()
        {
            // Progress output only.
            if (outputLevel > OutputLevel.None)
                output.WriteLine("Initialising Map (Please Wait)");
            // Establish a connection to the world server on port 3001...
            int connectResult = visCommunicator.Connect();
            // Connect returns -1 on failure.
            if (connectResult != -1)
            {
                // Blocks until the server stops sending or sends END.
                ParseMapInfo();
                // The map connection is not needed after parsing.
                visCommunicator.Disconnect();
                // The map is now loaded.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Blocks until the server sends its first message, then replies with INIT.
        /// </summary>
        private bool ConnectToGameServer()
        {
            // Establish a connection to the game server on port 3000...
            if (outputLevel > OutputLevel.None)
                output.Write("Initialising Game Connection (Please Wait) ");

            // Connect returns -1 on failure.
            int connectResult = gameCommunicator.Connect();
            // The loop below waits for the first server message.
            if (connectResult != -1)
            {
                // Becomes true once the first message has been received.
                bool connectionEstablished = false;
                // Polls every 5 seconds with no limit, so a silent server keeps the constructor
                // waiting forever.
                do
                {
                    // Sleep, so that we don't process the message too early.
                    System.Threading.Thread.Sleep(5000);
                    // Moves all pending messages into the shared queue.
                    gameCommunicator.GetAllMessages(messageQueue);
                    // An empty queue means the server has not sent anything yet.
                    if (messageQueue.Count < 1)
                    {
                        // Prints a dot on each empty poll.
                        if (outputLevel > OutputLevel.None)
                            output.Write(". ");
                    }
                    else
                    {
                        // Peek leaves the message in the queue, so the message loop will see it
                        // again later.
                        ProcessInfoMessage(messageQueue.Peek());
                        // Leaves the loop once a message has been handled.
                        connectionEstablished = true;
                    }
                }
                while (!connectionEstablished);

                // Confirmation output only.
                if (outputLevel > OutputLevel.None)
                    output.WriteLine("Connection Established. ");

                // INIT has been sent by this point.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Used to explicitly disconnect this bot from the game server.
        /// </summary>
        public void DisconnectFromServer()
        {
            // Disconnecting ends the while condition in MessageLoop.
            gameCommunicator.Disconnect();
            // Drops any events that were not yet processed.
            messageQueue.Clear();
            // Clears the game state.
            currentState.Clear();

            // Null when the constructor aborted before starting the thread.
            if (messageLoopThread != null)
            {
                // When this is called from the message thread itself (after FIN, or when the loop
                // exits), the abort ends that thread.
                messageLoopThread.Abort();
                // Gives the aborted thread a short time to stop.
                System.Threading.Thread.Sleep(200);
            }
        }


        /// <summary>
        /// Reads the frag limit from the first message, then sends INIT.
        /// </summary>
        private void ProcessInfoMessage(UTMessage infoMsg)
        {
            // Reads the FragLimit value from the message.
            currentState.FragLimit = infoMsg.GetIntValue("FragLimit");

            // Send the init command here...
            gameCommunicator.SendMessage("INIT {TEAM " + (int)agentColour + "} {NAME " + agentName
                + "} {SKIN " + (int) agentSkin + "} {BOTID " + uniqueID + "}");
        }

        /// <summary>
        /// Passes the map connection to the map, which reads it until it ends.
        /// </summary>
        private void ParseMapInfo()
        {
            // Fills the navigation and item lists.
            map.ParseVisInfo(visCommunicator);
        }

        /// <summary>
        /// Runs on its own thread: it drains the queue, dispatches events, then calls
        /// PerformActions.
        /// </summary>
        private void MessageLoop()
        {
            // Sleep, so that we don't process the message too early.
            Thread.Sleep(100);

            // Stops when the game connection drops or DisconnectFromServer is called.
            while (gameCommunicator.IsConnected)
            {
                // Polling interval, so PerformActions runs at most about every 400 ms plus
                // processing time.
                System.Threading.Thread.Sleep(400);

                // Get all of the newly arrived messages
                gameCommunicator.GetAllMessages(messageQueue);

                // Every queued message is handled before PerformActions is called.
                while (messageQueue.Count > 0)
                {
                    
                    // Messages are handled in the order they arrived.
                    UTMessage message = messageQueue.Dequeue();

                    // A null entry stops processing for this cycle. Any remaining messages wait
                    // for the next one.
                    if (message == null)
                    {
                        // Leaves the inner loop; later messages wait until the next cycle.
                        break;
                    }

                    // Only asynchronous messages with a type raise event handlers. Everything else
                    // goes to the state updates in the else branch.
                    if (message.MessageType != "NONE" && !message.IsSynchronous)
                    {                      
                        // Each event handler receives values read from the message.
                        switch (message.MessageType)
                        {
                            // Messages from the bot's vicinity:          

                            //Picked Up Invetory item.
                            case "AIN":
                                // The item is added to inventory before the handler sees it.
                                PickedUpItem(myState.AddInventoryItem(message));
                                // Leaves the switch.
                                break;

                            //Collided with walls.
                            case "WAL":
                                // Location and normal are both read as three-component vectors.
                                HitWall(message.GetVector3Value("Location"), message.GetVector3Value("Normal"));
                                // Leaves the switch.
                                break;
                            // Ledge event.
                            case "FALL":
                                // Fell tells the handler whether the bot is already falling.
                                HitLedge(message.GetVector3Value("Location"), message.GetBoolValue("Fell"));
                                // Leaves the switch.
                                break;
                            // Bump event.
                            case "BMP":
                                // Passes the ID and location of the actor that was bumped.
                                BumpedActor(message.GetStringValue("ID"), message.GetVector3Value("Location"));
                                // Leaves the switch.
                                break;

                            //Heard a Noise or took damage.
                            case "HRP":
                                // Passes the ID of the player who picked up an item and where it
                                // happened.
                                HeardPickup(message.GetStringValue("Player"), message.GetVector3Value("Location"));
                                // Leaves the switch.
                                break;
                            // Noise event.
                            case "HRN":
                                // Passes the ID and location of the noise source.
                                HeardNoise(message.GetStringValue("ID"), message.GetVector3Value("Location"));
                                // Leaves the switch.
                                break;
                            // Incoming projectile event.
                            case "PRJ":
                                // Time is the time until impact, passed as a float.
                                IncomingProjectile(message.GetFloatValue("Time"), message.GetVector3Value("Location"));
                                // Leaves the switch.
                                break;
                            // Another bot was killed.
                            case "KIL":
                                // Passes the IDs of the dead bot and its killer, and the damage
                                // type.
                                AnotherBotDied(message.GetStringValue("ID"), message.GetStringValue("Killer"), message.GetStringValue("DamageType"));
                                // Leaves the switch.
                                break;
                            // This bot was killed.
                            case "DIE":
                                {
                                    // This bot is dead!
                                    WasKilled(message.GetStringValue("Killer"), message.GetStringValue("DamageType"));
                                    // Leaves the switch.
                                    break;
                                }
                            // This bot took damage.
                            case "DAM":
                                {
                                    // A missing instigator comes back as "NONE".
                                    string instigator = message.GetStringValue("Instigator");
                                    // The "NONE" placeholder is converted to an empty string, so
                                    // handlers see "" when there is no instigator.
                                    if (instigator == "NONE")
                                        instigator = "";
                                    // Direction of the damage.
                                    UTVector dir = message.GetVector3Value("Direction");

                                    // Passes the damage amount, type, instigator and direction.
                                    TookDamage(message.GetIntValue("Damage"),
                                        message.GetStringValue("DamageType"), instigator, dir);
                                    // Leaves the switch.
                                    break;
                                }
                            // This bot damaged another.
                            case "HIT":
                                // Passes the ID of the bot that was hit, the damage and its type.
                                ShotAnotherBot(message.GetStringValue("ID"), message.GetIntValue("Damage"), message.GetStringValue("DamageType"));
                                // Leaves the switch.
                                break;

                            // Global chat message.
                            case "VMS":
                                // Passes the chat text.
                                NewGlobalChatMessage(message.GetStringValue("String"));
                                // Leaves the switch.
                                break;
                            // Path reply to a getpath request.
                            case "PTH":
                                // The ID is the requestID that was passed to GetPathTo.
                                PathReceieved(message.GetStringValue("ID"),GetPathNodes(message));
                                // Leaves the switch.
                                break;
                            // End of game.
                            case "FIN":
                                // Scores are stored before they are printed.
                                currentState.SetScores(message);
                                // Disconnects, so the outer loop ends after this cycle.
                                // PerformActions still runs once more.
                                PerformGameOver();
                                // Leaves the switch.
                                break;
                            // Unknown asynchronous types are ignored.
                            default:                        
                                // Leaves the switch.
                                break;
                        }
                    }
                    else
                    {
                        // Message originates from the world server...
                        if (message.MessageType == "SLF")
                            myState.UpdateState(message);
                        // Every synchronous or typeless message also updates the game state,
                        // including SLF messages.
                        currentState.UpdateGameState(message);
                    }
                }

                // Called once per poll cycle, after all events of that cycle have been handled.
                PerformActions();
            }

            // Do any cleaning up here...
            DisconnectFromServer();
        }

        /// <summary>
        /// Builds path nodes from the message values, skipping the first two entries.
        /// </summary>
        private static UTNavPoint[] GetPathNodes(UTMessage pathMsg)
        {
            // The first two keys are not nodes. For example, a message with 5 keys gives 3 nodes.
            UTNavPoint[] nodes = new UTNavPoint[pathMsg.Keys.Length - 2];

            // Each remaining value holds an ID followed by x, y and z.
            for (int i = 0; i < nodes.Length; i++)
            {
                // The offset of 2 matches the skipped keys.
                String entry = pathMsg.Values[i + 2];
                // Splits on spaces and commas. For example, "N1 1,2,3" gives ["N1","1","2","3"].
                String[] elements = entry.Split(' ', ',');

                // Parsed from elements 1 to 3.
                float x, y, z;
                // A value that fails to parse ends the loop.
                try
                {
                    // The server writes a dot for decimals, whatever the culture here.
                    x = float.Parse(elements[1], CultureInfo.InvariantCulture);
                    // Second coordinate.
                    y = float.Parse(elements[2], CultureInfo.InvariantCulture);
                    // Third coordinate.
                    z = float.Parse(elements[3], CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // Returns early, leaving this entry and all later ones null.
                    return nodes;
                }

                // Path nodes are always marked reachable.
                nodes[i] = new UTNavPoint(
                    elements[0],
                    new UTVector(x, y, z),
                    true
                );
                // Writes to the console, not to the bot's Output.
                Console.WriteLine(nodes[i].Location);
            }
            // Every entry is filled when all values parse.
            return nodes;
        }

        /// <summary>
        /// Prints the scores, then ends the game connection.
        /// </summary>
        private void PerformGameOver()
        {
            // Printed to the bot's Output writer.
            currentState.PrintScores(output);
            // This runs on the message thread, so the abort inside ends that thread.
            DisconnectFromServer();
        }

        // Empty implementations of each event handling method.

        /// <summary>
        /// Callback event handling method that is invoked when collected an item (UTItem class) 
        /// in the game environment.
        /// </summary>
        protected virtual void PickedUpItem(UTItem item)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when collides with a wall.
        /// </summary>
        protected virtual void HitWall(UTVector locationOfBot, UTVector normalOfCollision)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when the bot reaches a ledge.
        /// </summary>
        protected virtual void HitLedge(UTVector locationOfBot, bool isAlreadyFalling)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when the bot bumps into another actor.
        /// </summary>
        protected virtual void BumpedActor(string actorID, UTVector locationOfActor)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when a nearby bot grabs an item from the
        /// game environment.
        /// </summary>
        protected virtual void HeardPickup(string byBotID, UTVector location)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when a nearby bot triggers a sound event in the
        /// game environment.
        /// </summary>
        protected virtual void HeardNoise(string botID, UTVector location)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when another bot shoots at / near this one.
        /// </summary>
        protected virtual void IncomingProjectile(float timeUntilImpact, UTVector fromLocation)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when another bot is killed in the game environment.
        /// </summary>
        protected virtual void AnotherBotDied(string deadBotID, string killerID, string damageType)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when this bot dies (killed by another bot).
        /// </summary>
        protected virtual void WasKilled(string killerID, string damageType)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when this bot is damaged.
        /// </summary>
        protected virtual void TookDamage(int amount, string damageType, string instigator, UTVector fromLocation)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when this bot damages another (or gets the credit
        /// for damaging another bot).
        /// </summary>
        protected virtual void ShotAnotherBot(string botHitID, int amountOfDamage, string damageType)
        {}
        /// <summary>
        /// Callback event handling method that is invoked when another bot sends a message.
        /// </summary>
        protected virtual void NewGlobalChatMessage(string message)
		{}

        /// <summary>
        /// Receives the ID from the getpath request and the parsed nodes. Entries can be null if a
        /// value failed to parse.
        /// </summary>
        protected virtual void PathReceieved(string requestID, UTNavPoint[] path)
        { }
    }
}
