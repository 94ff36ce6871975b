using System;
using System.Globalization;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace UTRemoteBot
{
    /// <summary>Represents a single point in the three-dimensional game space.</summary>
    public class UTVector
    {

        /// <summary>Vector for the X axis.</summary>
        private float _x;
        /// <summary>Vector for the Y axis.</summary>
        private float _y;
        /// <summary>Vector for the Z axis.</summary>
        private float _z;

        /// <summary>
        /// Gets or sets the X coordinate of this vector.
        /// </summary>
        /// <returns>A float representing the X coordinate of this vector.</returns>
        public float X
        {
            get { return this._x; }
            set { this._x = value; }
        }

        /// <summary>
        /// Gets or sets the Y coordinate of this vector.
        /// </summary>
        /// <returns>A float representing the Y coordinate of this vector.</returns>
        public float Y
        {
            get { return this._y; }
            set { this._y = value; }
        }

        /// <summary>
        /// Gets or sets the Z coordinate of this vector.
        /// </summary>
        /// <returns>A float representing the Z coordinate of this vector.</returns>
        public float Z 
        {
            get { return this._z; }
            set { this._z = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UTVector"/> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public UTVector(float x, float y, float z)
        {
            this._x = x;
            this._y = y;
            this._z = z;
        }

        /// <summary>
        /// Determines the distance in Unreal units between this vector and the specified vector.
        /// </summary>
        /// <param name="a">The vector to measure distance from.</param>
        /// <returns>The distance in Unreal Units beween the specified vector and this object.</returns>
        public float DistanceFrom(UTVector a)
        {
            double distance;
            double partX = Math.Pow(this.X - a.X, 2);
            double partY = Math.Pow(this.Y - a.Y, 2);
            double partZ = Math.Pow(this.Z - a.Z, 2);
            // The root is narrowed to float here before being widened back into the double local,
            // so the result carries only float precision.
            distance = Convert.ToSingle(Math.Sqrt(partX + partY + partZ));
            // Comparing with NaN is false even for NaN itself, so this test never resets the
            // distance; an operand with a NaN coordinate passes NaN through to the caller.
            if (distance == Double.NaN)
                distance = 0;
            return (float)distance;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Built from the same three coordinates that Equals compares, so equal vectors match as
            // keys in a Dictionary or HashSet.
            return this._x.GetHashCode() ^ this._y.GetHashCode() ^ this._z.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Produces "x,y,z" with no spaces and a dot for decimals, whatever the culture.
            return this._x.ToString(CultureInfo.InvariantCulture) + "," + this._y.ToString(CultureInfo.InvariantCulture) + "," + this._z.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only another UTVector with exactly the same three floats is equal; any other type,
            // including null, returns false.
            if (obj is UTVector)
                if (this._x == ((UTVector)obj)._x && this._y == ((UTVector)obj)._y && this._z == ((UTVector)obj)._z)
                    return true;
            return false;
        }


    }

    /// <summary>
    /// Base class to represent an in game object.
    /// </summary>
    public class UTObject
    {
        /// <summary>Object's ID.</summary>
        protected string id;
        /// <summary>Object's location.</summary>
        protected UTVector location;

        /// <summary>
        /// Gets the ID of this state.
        /// </summary>
        /// <returns>A string which is the ID of this state.</returns>
        public string ID
        {
            get { return this.id; }
        }

        /// <summary>
        /// Gets the location of this state.
        /// </summary>
        /// <returns>A UTVector representing the location of this state.</returns>
        public UTVector Location
        {
            get { return this.location; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UTObject"/> class.
        /// </summary>
        /// <param name="msg">The "navigation message" proper message.</param>
        internal UTObject(UTMessage msg)
        {
            // A null message leaves the ID and location null rather than throwing, so derived
            // states can be built without a message.
            if (msg != null)
            {
                this.id = msg.GetStringValue(UTMessage.ID);
                this.location = msg.GetVector3Value(UTMessage.LOCATION);
            }
        }

        /// <summary>
        /// Constructor for class UTObject.
        /// </summary>
        /// <param name="id">String ID.</param>
        /// <param name="location">UTVector of location.</param>
        public UTObject(String id, UTVector location)
        {
            this.id = id;
            this.location = location;
        }

    }

    /// <summary>
    /// A wrapper class that represents the state of a bot in the
    /// UT world.
    /// </summary>
    public class UTBotState : UTObject
    {

        /// <summary>Bots name.</summary>
        protected string name;
        /// <summary>Bot's health.</summary>
        protected int health;
        /// <summary>Bot's rotation.</summary>
        protected UTVector rotation;
        /// <summary>Bot's velocity.</summary>
        protected UTVector velocity;
        /// <summary>Bot's team colour.</summary>
        protected BotColour colour;
        /// <summary>Weapon the bot is holding.</summary>
        protected WeaponType weapon = WeaponType.None;
        /// <summary>Type of firing mode.</summary>
        protected FireType firingType;

        /// <summary>
        /// Gets the name of this state.
        /// </summary>
        /// <returns> A string which is the name of this state. </returns>
        public String Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the health of this state.
        /// </summary>
        /// <returns>An int representing the health of this state.</returns>
        public int Health
        {
            get { return this.health; }
        }

        /// <summary>
        /// Gets the rotation of this state.
        /// </summary>
        /// <returns>An UTVector which represents the rotation of this state.</returns>
        public UTVector Rotation
        {
            get { return this.rotation; }
        }

        /// <summary>
        /// Gets the velocity of this state.
        /// </summary>
        /// <returns>An UTVector that represents the velocity of this state.</returns>
        public UTVector Velocity
        {
            get { return this.velocity; }
        }

        /// <summary>
        /// Retrieves the team colour of the bot.
        /// </summary>
        /// <remarks>Colours range from 0 (RED) to 3 (GOLD).</remarks>
        /// <returns>An int representing the team colour of the bot.</returns>
        public BotColour Colour
        {
            get { return colour; }
        }

        /// <summary>
        /// Gets the current weapon.
        /// </summary>
        /// <value>The weapon.</value>
        public WeaponType Weapon
        {
            get
            {
                return weapon;
            }
        }

        /// <summary>
        /// Gets the firing type.
        /// </summary>
        /// <value>The firing type.</value>
        public FireType FiringType
        {
            get
            {
                return firingType;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UTBotState"/> class.
        /// </summary>
        /// <param name="playerMessage">First message of the message block.</param>
        internal UTBotState(UTMessage playerMessage) : base(playerMessage)
        {
            UpdateState(playerMessage);
        }


        /// <summary>
        /// Updates the state of the bot with the "player message of this block"
        /// </summary>
        /// <param name="playerMessage">Player message of message block</param>
        internal virtual void UpdateState(UTMessage playerMessage)
        {

            // Only PLR and SLF messages update the state; any other type leaves every field as it
            // was.
            if ((playerMessage != null) && 
                ((playerMessage.MessageType == UTMessage.PLAYER) || 
                (playerMessage.MessageType == UTMessage.SELF)))
            {
                
                this.id = playerMessage.GetStringValue(UTMessage.ID);

                this.name = playerMessage.GetStringValue(UTMessage.NAME);
                this.health = playerMessage.GetIntValue(UTMessage.HEALTH);
                this.rotation = playerMessage.GetVector3Value(UTMessage.ROTATION);
                this.location = playerMessage.GetVector3Value(UTMessage.LOCATION);
                this.velocity = playerMessage.GetVector3Value(UTMessage.VELOCITY);

                // A missing TEAM key yields -1, which is cast to BotColour without a range check.
                this.colour = (BotColour)playerMessage.GetIntValue(UTMessage.TEAM);
                // The "Firing" key is read as an int and cast directly; a missing key gives -1,
                // which is cast unchecked into FireType.
                this.firingType = (FireType)playerMessage.GetIntValue("Firing");

                // Get weapon the bot is holding
                string tempWeapon = playerMessage.GetStringValue(UTMessage.WEAPON);

                // The first enum name contained in the lower-cased server string wins, so the
                // order of names in UTWeaponName decides which weapon matches when one name is a
                // substring of another.
                foreach (String w in Enum.GetNames(typeof(UTWeaponName)))
                {
                    // Match using lower case of each message retrieved
                    // E.g. xWeapons.rifle10weapon > Rifle10Weapon 
                    if (tempWeapon.ToLower().Contains(w.ToLower()))
                    {
                        // The value is parsed as UTWeaponName and then cast to WeaponType, so the
                        // two enums must keep the same underlying numbers for each weapon.
                        this.weapon = (WeaponType)Enum.Parse(typeof(UTWeaponName), w);
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// A wrapper class that represents the state of another bot in the
    /// UT world.
    /// </summary>
    public class UTBotOppState : UTBotState
    {

        private bool isReachable;
        
        /// <summary>
        /// Gets a value indicating whether this <see cref="UTBotOppState"/> is reachable.
        /// </summary>
        /// <value><c>true</c> if reachable; otherwise, <c>false</c>.</value>
        public bool IsReachable
        {
            get { return isReachable; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="UTBotOppState"/> class.
        /// </summary>
        /// <param name="playerMessage">The player message.</param>
        internal UTBotOppState(UTMessage playerMessage) : base(playerMessage)
        {
            // The base constructor has already filled in the shared fields; this adds only the
            // reachability flag, and only for PLR messages.
            if (playerMessage != null && playerMessage.MessageType == UTMessage.PLAYER)
                this.isReachable = Convert.ToBoolean(playerMessage.GetStringValue(UTMessage.REACHABLE)); 
        }
    }

    /// <summary>
    /// A wrapper class that represents the connection of a bot to the
    /// UnrealEngine server.
    /// </summary>
    public class UTConnection
    {
        /// <summary>Maximum number of messages.</summary>
        internal const int MAX_MESSAGES = 512;
        /// <summary>
        /// The starting length of charBuffer, which a longer line doubles.
        /// </summary>
        private const int MAX_MESSAGE_SIZE = 512;

        /// <summary>String that tells where the server is located.</summary>
        private string serverAddress;

        /// <summary>Port number of the server.</summary>
        private int port;

        /// <summary>Level of the display output.</summary>
        private OutputLevel outputLevel;

        /// <summary>TextWriter for console out.</summary>
        private TextWriter output;
        /// <summary>TcpClient of the UTConnection.</summary>
        private TcpClient tcpClientConnection;
        /// <summary>Thread that runs the connection.</summary>
        private Thread connectionThread = null;

        /// <summary>Network stream.</summary>
        private NetworkStream connectionStream = null;
        /// <summary>BinaryReader used to read messages from the UnrealEngine server.</summary>
        private BinaryReader reader;
        /// <summary>Character buffer to store the characters without null terminators.</summary>
        private char[] charBuffer = new char[MAX_MESSAGE_SIZE];

        // Temporary message queue to place in complete nav. update/game updates
        /// <summary>Temporary synchronous message queue.</summary>
        private Queue<UTMessage> tempSyncMsgQueue = new Queue<UTMessage>();
        /// <summary>Asynchronous message queue.</summary>
        private Queue<UTMessage> asyncMsgQueue = new Queue<UTMessage>();
        /// <summary>Synchronous message queue.</summary>
        private Queue<UTMessage> syncMsgQueue = new Queue<UTMessage>();

        internal bool IsConnected
        {
            // A connection counts as open exactly while the client reference is non-null;
            // Disconnect clears it first, so the reading thread sees the change on its next check.
            get { return this.tcpClientConnection != null; }
        }

        /// <summary>
        /// Constructor for class UTConnection.
        /// </summary>
        /// <param name="server">String server containing IP address.</param>
        /// <param name="port">Port number to connect to.</param>
        /// <param name="outputWriter">TextWriter of output console.</param>
        /// <param name="outputLevel">Level of console output.</param>
        internal UTConnection(String server, int port, TextWriter outputWriter, OutputLevel outputLevel)
        {
            this.serverAddress = server;
            this.port = port;
            this.output = outputWriter;
            this.outputLevel = outputLevel;
        }

        /// <summary>
        /// Method that takes certain inputs and attempts to establish a connection between the server and the bot.
        /// </summary>
        /// <returns></returns>
        internal int Connect()
        {
            try
            {
                // Attempt to establish a connection using the server address and port number
                this.tcpClientConnection = new TcpClient(serverAddress, port);
                // Initialize the connection thread to run with given parameters
                this.connectionThread = new Thread(new ThreadStart(Run));
                // Create a new network stream from the reader/writer to send/ receive data
                this.connectionStream = tcpClientConnection.GetStream();
                // The reader must exist before the thread starts, because Run reads from it at
                // once.
                this.reader = new BinaryReader(connectionStream);
                // Spawn a thread and run the code within this class called Run()
                this.connectionThread.Start();
                
                // Returns 1 on success and -1 when the socket could not be opened; no other value
                // is returned.
                return 1;
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // The connection could not be established, drop the connection and report failure
                this.tcpClientConnection = null;
                if (outputLevel > OutputLevel.None)
                    output.WriteLine("The Connection Could Not Be Established:\n" + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Disconnects the connection between the server and the bot.
        /// </summary>
        internal void Disconnect()
        {
            
            if (this.IsConnected)
            {
                //Kill the TCP connection, and close out the stream reader used
                TcpClient temp = this.tcpClientConnection;
                // The field is cleared before the reader and socket are closed so that the reading
                // loop stops at its next IsConnected check instead of reading a closed stream.
                this.tcpClientConnection = null;
                this.reader.Close();
                temp.Close();
                this.ClearAllQueues();
                // The short sleep gives the reading thread time to leave its blocking read after
                // the stream closes.
                Thread.Sleep(200);

            }
        }

        /// <summary>
        /// Clears all the queues that contain messages from the bot.
        /// </summary>
        private void ClearAllQueues()
        {
            lock (this.syncMsgQueue) { this.syncMsgQueue.Clear(); }
            lock (this.tempSyncMsgQueue) { this.tempSyncMsgQueue.Clear(); }
            lock (this.asyncMsgQueue) { this.asyncMsgQueue.Clear(); }
        }

        /// <summary>
        /// Main loop for the connection.
        /// </summary>
        private void Run()
        {
            UTMessage msg = null;
            bool terminateLoop = false;

            // Continually loop and process while connected to the NetworkStream
            while (IsConnected && !terminateLoop)
            {
                try
                {
                    // Retrieve a new message and classify it
                    msg = this.GetMessage();
                }
                catch
                {
                    // Any read failure, including the exception raised when Disconnect closes the
                    // reader underneath, ends the session; the continue then re-checks
                    // IsConnected, which is now false.
                    if (outputLevel > OutputLevel.None)
                        output.WriteLine("* * * Disconnected From Server * * *");
                    // An exception was thrown, terminate the communication channel
                    this.Disconnect(); 
                    continue;
                }

                if (msg != null)
                {
                    // Messages whose bracket check failed keep the type NONE and fall into the
                    // synchronous branch, so they are added to the partial block.
                    if (msg.MessageType != UTMessage.NONE && !msg.IsSynchronous)
                    {
                        // Queue up the asynchronous message
                        lock (this.asyncMsgQueue) { this.asyncMsgQueue.Enqueue(msg); }
                    }
                    else
                    {
                        // END closes the current block and moves everything collected since the
                        // last END into the queue the caller drains, so callers never see half a
                        // block.
                        if (msg.MessageType == UTMessage.END)
                        {
                            // Queue up the complete synchronous message block
                            this.AddSyncMsgBlock();
                        }
                        else
                        {
                            // Add the next message of the synchronous message block
                            lock (this.tempSyncMsgQueue) { this.tempSyncMsgQueue.Enqueue(msg); }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the next message queued up in the server/bot channel.
        /// </summary>
        /// <returns>A UTMessage object representing the queued message.</returns>
        private UTMessage GetMessage()
        {
            // Wait a short while for data between the server and the client application
            int maxRetries = 100;
            int numRetries = 0;

            // If the TCPClient is null, or there's data available
            // to be read, then this method will succeed
            
            while (this.IsConnected && !this.connectionStream.DataAvailable && numRetries < maxRetries)
            {
                Thread.Sleep(3);
                numRetries++;
            }

            // Read the characters the server has sent in the stream buffer
            int count = 0;
            // Characters are read one at a time until a newline; a line longer than the buffer
            // doubles it, so the line is read whole.
            while (this.IsConnected)
            {
                if (count == this.charBuffer.Length)
                    Array.Resize(ref this.charBuffer, count * 2);
                charBuffer[count] = this.reader.ReadChar();
                if (this.charBuffer[count] == '\n')
                    break;
                count++;
            }

            // Message was read, so we return it to the caller
            if (count > 0 && this.IsConnected)
            {	
                // Remove the "\n" tag at the end since we don't want this in
                // the multi-delimitted replacement later on
                return new UTMessage(new String(charBuffer, 0, count - 1));
            }
                // An empty line or a lost connection gives null, which Run skips.
                return null;
        }

        /// <summary>
        /// Sends a server message to et info or to take action within the game.
        /// </summary>
        /// <param name="message">The message to send.</param>
        internal void SendMessage(string message)
        {
            if (this.IsConnected)
            {
                try
                {

                    // The server reads a command only after the line terminator "\r\n".
                    message += "\r\n"; // Must be appended to the command in order for Unreal to read it

                    // Usage of ASCII or any other formatting generates no response, Using UTF8 works
                    byte[] buffer = Encoding.UTF8.GetBytes(message);
                    this.connectionStream.Write(buffer, 0, buffer.Length);
                    if (outputLevel >= OutputLevel.High)
                        output.WriteLine("Sending Server Message: " + message);

                }
                catch
                {
                    // A failed write ends the session in the same way as a failed read.
                    if (outputLevel > OutputLevel.None)
                        output.WriteLine("* * * Disconnected From Server * * *");
                    //An exception was thrown, terminate the communication channel
                    this.Disconnect(); 

                }
            }
        }

        /// <summary>
        /// Adds a synchronous message block to the queue. This method must
        /// be called when the message block is complete.
        /// </summary>
        internal void AddSyncMsgBlock()
        {
            // Empty out all the synchronous messages on this one synch.
            // and move them to the real queue
            lock (this.tempSyncMsgQueue) {
                // Null entries stop the transfer early and stay in the queue; the same holds for
                // the two drain loops in GetAllMessages.
                lock (this.syncMsgQueue) {
                    while (this.tempSyncMsgQueue.Count > 0 && this.tempSyncMsgQueue.Peek() != null)
                        this.syncMsgQueue.Enqueue(this.tempSyncMsgQueue.Dequeue());
                }
            }
        }

        /// <summary>
        /// Retrieves all of the messages on the queue and puts them in the caller's queue.
        /// </summary>
        /// <param name="queueToFill">Queue to transfer to.</param>
        /// <returns>The caller's Queue that has been filled.</returns>
        internal Queue<UTMessage> GetAllMessages(Queue<UTMessage> queueToFill)
        {

            // Loop til the end of the queue
            // and move an object from queue1 to queue2
            lock (this.syncMsgQueue) {
                // Synchronous blocks are delivered before any asynchronous messages queued so far,
                // no matter when each one arrived.
                while (this.syncMsgQueue.Count > 0 && this.syncMsgQueue.Peek() != null)
                    // Get the next synch. message block out of the caller's complete message block
                    queueToFill.Enqueue(this.syncMsgQueue.Dequeue());
            }
            lock (this.asyncMsgQueue) {
                while (this.asyncMsgQueue.Count > 0 && this.asyncMsgQueue.Peek() != null)
                    // Get the next message into the caller's queue
                    queueToFill.Enqueue(this.asyncMsgQueue.Dequeue());

            }
            return queueToFill;
        }
    }


    /// <summary>
    /// Parses one server line of the form "NAME {KEY VALUE} {KEY VALUE}..." into parallel arrays of
    /// keys and contents; index 0 holds the message name slot and has no key.
    /// </summary>
    public class UTMessage
    {
        // Synchronous full navigation update message types
        public const String BEGIN = "BEG";
        public const String PLAYER = "PLR";
        public const String NAVIGATION = "NAV";
        public const String INVENTORY = "INV";
        public const String START_INVENTORY = "SINV";
        public const String DOMINATION = "DOM";
        public const String FLAG = "FLG";
        public const String MOVER = "MOV";
        public const String SELF = "SLF";
        public const String GAME = "GAM";
        public const String END = "END";
        public const String DUPLICATE_NAME = "DUP";

        // Asynchronous message types
        public const String INFO = "NFO";
        public const String WALL = "WAL";
        public const String BUMP = "BMP";
        public const String PROJECTILE = "PRJ";
        public const String DAMAGE = "DAM";
        public const String DIE = "DIE";
        public const String KILL = "KIL";
        public const String FINISHED = "FIN";
        public const String PONG = "PONG";
        public const String FALL = "FALL";
        public const String ADDED_INVENTORY = "AIN";
        public const String GLOBAL_CHAT_RCV = "VMS";
        public const String TEAM_CHAT_RCV = "VMT";
        public const String TOKENIZED_MSG_RCV = "VMG";
        public const String FOOT_CHANGED_ZONES = "ZCF";
        public const String HEAD_CHANGED_ZONES = "ZCH";
        public const String BOT_CHANGED_ZONES = "ZCB";
        public const String CHANGED_WEAPON = "CWP";
        public const String HEAR_PICKUP = "HRP";
        public const String HEAR_NOISE = "HRN";
        public const String HIT = "HIT";
        public const String PATH_NODES = "PTH";
        public const String GET_PATH = "GETPATH";
        public const String CHECK_REACH = "RCH";
        public const String NONE = "NONE";

        // Server commands
        public const String PING = "PING";
        public const String MESSAGE = "MESSAGE";
        public const String INITIALIZE = "INIT";
        public const String SETWALK = "SETWALK";
        public const String JUMP = "JUMP";
        public const String STRAFE = "STRAFE";
        public const String SHOOT = "SHOOT";
        public const String STOPSHOOT = "STOPSHOOT";
        public const String CHANGEWEAPON = "CHANGEWEAPON";
        public const String CHECKREACH = "CHECKREACH";
        public const String STOP = "STOP";
        public const String RUNTO = "RUNTO";
        public const String ROTATE = "ROTATE";
        public const String TURNTO = "TURNTO";

        // Server message tags
        public const String LOCATION = "LOCATION";
        public const String ROTATION = "ROTATION";
        public const String VELOCITY = "VELOCITY";
        public const String ID = "ID";
        public const String REACHABLE = "REACHABLE";
        public const String MSGCLASS = "CLASS";
        public const String TEAM = "TEAM";
        public const String NAME = "NAME";
        public const String WEAPON = "WEAPON";
        public const String HEALTH = "HEALTH";
        public const String ARMOR = "ARMOR";
        public const String AMMO = "CURRENTAMMO";
        public const String AGENT_KILLER = "KILLER";
        public const String AGENT_KILLER_DAMAGE_TYPE = "DAMAGETYPE";
        public const String TARGET = "TARGET";
        // Server misc. tags
        public const int TEAM_RED = 0;
        public const int TEAM_BLUE = 1;
        public const int TEAM_GREEN = 2;
        public const int TEAM_GOLD = 3;
        public const int DONT_CARE = 255;

        // Message communications
        private const String DELIMITER = "{";

        // Data represented as thisstring "{KEY VALUE {KEY VALUE etc.}"

        // Unreal message name
        private String messageName = NONE;

        // The original message received from the game engine
        private string originalMessage = System.String.Empty;

        //// Keys and content values found in the message
        protected String[] messageKeys = null;
        protected String[] messageContents = null;

        // Whether or not this message is synchronous
        protected bool isSynch = true;

        private bool complete = false;

        // Constructor
        public UTMessage(String message)
        {
            this.originalMessage = message;

            // An unbalanced message, or one without any '{', gets a single NONE key, and its type
            // stays NONE.
            if (VerifyMatchingBrackets(message))
            {
                this.complete = true;
                PreParseMessage(message);
            }
            else
            {
                this.complete = false;
                // Keys and contents point to the same one-element array here, so both read back as
                // NONE.
                messageKeys = messageContents = new String[1];
                messageKeys[0] = NONE;
                messageContents[0] = NONE;
            }
        }

        private void CleanContents()
        {
            // if an '}' is found, it must be at the end
            // Clean the content to remove this delimeter
            for (int i = 0; i < messageContents.Length; i++)
            {
                // Only a trailing '}' is removed; an empty content gives LastIndexOf -1 and Length
                // - 1 of -1, which are equal, so Substring(0, -1) throws.
                if (messageContents[i] != null && messageContents[i].LastIndexOf('}') == messageContents[i].Length - 1)
                    messageContents[i] = messageContents[i].Substring(0, messageContents[i].Length - 1);
            }
        }

        public override string ToString()
        {
            return this.originalMessage;
        }

        public bool IsSynchronous
        {
            get { return this.isSynch; }
        }

        private bool VerifyMatchingBrackets(String message)
        {
            int lev = 0;
            int ind = 0;

            char[] cArray = message.ToCharArray(0, message.Length);

            // The check counts only the balance of braces, so "}{" also counts as balanced.
            if (message.IndexOf(DELIMITER) == -1)
                return false;

            // Check for matching bracket tags
            while (ind >= 0 && ind < message.Length)
            {
                if (cArray[ind] == '{')
                    lev += 1;
                else if (cArray[ind] == '}')
                    lev -= 1;
                ind++;

            }

            if (lev == 0)
                return true;
            
            else return false;

        }

        // Pre-parses the input read in from the server following the form:
        // KEY VALUE {KEY VALUE {etc.}
        private void PreParseMessage(String message)
        {
            // Initialize the multi-delimiter regex
            Regex sRegex = new Regex(DELIMITER);
            // Split the message up using the above multi-delimiter separation regular expression
            string[] splitMessage = sRegex.Split(message);

            // Retrieve the message's name tag
            this.messageName = splitMessage[0].Trim();

            // SetSynchronous needs messageName, so it has to run after the name is taken from the
            // first split part.
            this.SetSynchronous();
            // Create the message key and arrays, but leave when size of 0 if split is empty
            messageKeys = new String[splitMessage.Length];
            messageContents = new String[splitMessage.Length];

            // Loop through the multi-delimiter regex split up and set each message key and contents
            // message keys = "Location", messageContents = "18.2, 17.1, 23.5"
            for (int i = 1; i < splitMessage.Length; i++)
            {
                // For example, "Location 1,2,3}" has a space at index 8 and length 15, so
                // lengthToEnd starts at 7; the trailing '}' stays and CleanContents removes it
                // later.
                int spaceIndex = splitMessage[i].IndexOf(" ");
                // Without a space, spaceIndex is -1 and lengthToEnd becomes length + 1.
                int lengthToEnd = splitMessage[i].Length - spaceIndex;

                // Need to do this because if there's no space the default 0 will be used which is wrong.
                if (" ".Equals(splitMessage[i].Substring(splitMessage[i].Length - 1, 1)))
                {
                    // A trailing space takes two characters off: the space itself and the
                    // character after the key's separating space. Otherwise one comes off for that
                    // separator.
                    lengthToEnd -= 2;
                }
                else
                    lengthToEnd--;

                // Check if there's a space to tell whether we need to split things
                if (spaceIndex > -1)
                {
                    // The message key can be found using a space delimiter
                    messageKeys[i] = splitMessage[i].Substring(0, spaceIndex).ToLower();
                }
                else
                {
                    // A part with no space becomes a key on its own; lengthToEnd is then the full
                    // length, so the whole part, less its first character, would be taken as
                    // content.
                    messageKeys[i] = splitMessage[i].ToLower();
                }

                // Check to make sure that the message contents will not result in a string.length format exception
                if (lengthToEnd > 0)
                {
                    // The remainder of the string is the message content
                    messageContents[i] = splitMessage[i].Substring(splitMessage[i].IndexOf(" ") + 1, lengthToEnd);
                }
                else
                {
                    messageContents[i] = NONE;
                }
            }

            // Clean up contents removing '}'
            CleanContents();
        }

        // Check whether the message is synchronous or asynchronous
        private void SetSynchronous()
        {
            String tempName = messageName.ToUpper();
            // Names are compared in upper case here, but MessageType keeps the server's casing,
            // which is what GameState switches on. SINV and DUP are not on this list, so they
            // count as asynchronous.
            if (tempName.Equals(BEGIN) ||
                tempName.Equals(PLAYER) ||
                tempName.Equals(NAVIGATION) ||
                tempName.Equals(INVENTORY) ||
                tempName.Equals(DOMINATION) || 
                tempName.Equals(FLAG) ||
                tempName.Equals(MOVER) ||
                tempName.Equals(SELF) ||
                tempName.Equals(END) ||
                tempName.Equals(GAME) )
            {
                this.isSynch = true;
            }
            else
                this.isSynch = false;
        }

        private String CleanEndings(String message)
        {
            // The check looks for a '}' anywhere, but whatever the last character is gets cut off.
            if (message.IndexOf("}") != -1)
                message = message.Substring(0, message.Length - 1);
            return message;
        }

        // Retrieve the String value of an attribute of a message
        public String GetStringValue(String key)
        {
            // A missing key returns the string "NONE", not null, so callers have to compare with
            // NONE.
            String val = UTMessage.NONE;
            String tempKey = key.ToLower();
            // Keys are stored in lower case and the lookup key is lowered too, so matching ignores
            // case; the first match wins.
            for (int i = 0; i < messageKeys.Length; i++)
            {
                if (tempKey.Equals(messageKeys[i]))
                {
                    val = CleanEndings(messageContents[i]);
                    break;
                }
            }
            return val;
        }

        // Retrieve the String values of a sublist as an array of strings
        public String[] GetSublistKeys(String sublist)
        {
            String tempKey = sublist.ToLower();
            String[] retArray = null;
            int firstIndex = -1; // Used to mark the opening tag
            int lastIndex = this.messageKeys.Length - 1; // Used to mark the closing tag

            // Find the desired sublist key and get the indicies of its opening and closing tag
            for (int i = 0; i < this.messageKeys.Length; i++)
            {
                // Once the opening key is found, every later key belongs to the sublist until a
                // content with '}' marks the end.
                if (tempKey.Equals(this.messageKeys[i]) || firstIndex != -1)
                {
                    // Mark the starting point
                    if (firstIndex == -1)
                        firstIndex = i;
                    // Mark the ending point
                    else if (this.messageContents[i].IndexOf("}") != -1)
                    {
                        lastIndex = i;
                        break;
                    }
                }
            }

            // Copy the sublist into an array
            if (firstIndex != -1)
            {
                // The opening key itself is left out. Without a closing '}' the range runs to the
                // last key, and is empty when the opening key is the last one.
                firstIndex++;
                retArray = new String[lastIndex - firstIndex + 1];
                for (int i = firstIndex; i <= lastIndex; i++)
                    retArray[i - firstIndex] = this.messageKeys[i];
            }
            else
            {
                throw new UTAttributeTypeException("Error: programmer has misused getSublistKeys in the UTMessage class.");

            }
            return retArray;
        }

        // Retrieve a Vector value of an attribute of a message
        public UTVector GetVector3Value(String key)
        {
            // Without a matching key, without commas, or with fewer than three parts, the result
            // is (-1,-1,-1). With a duplicated key the last match wins, because the loop does not
            // break.
            UTVector retVector = new UTVector(-1, -1, -1);
            String tempKey = key.ToLower();
            for (int i = 0; i < messageKeys.Length; i++)
            {
                if (tempKey.Equals(this.messageKeys[i]))
                {
                    if (this.messageContents[i].IndexOf(",") != -1)
                    {
                        Regex cRegex = new Regex(",");
                        String[] cArray = cRegex.Split(CleanEndings(this.messageContents[i]));

                        if (cArray.Length >= 3)
                        {
                            try
                            {
                                // The server writes a dot for decimals, whatever the culture here.
                                retVector.X = (float)Double.Parse(cArray[0], CultureInfo.InvariantCulture);
                                retVector.Y = (float)Double.Parse(cArray[1], CultureInfo.InvariantCulture);
                                retVector.Z = (float)Double.Parse(cArray[2], CultureInfo.InvariantCulture);
                            }
                            catch (System.FormatException)
                            {
                                // Middle guy dun goofed, terminate ourselves because our program is flawwed somewhere
                                throw new UTAttributeTypeException("Error: programmer has misused getVector3Value in the UTMessage class.");

                            }
                        }
                    }
                }
            }
            return retVector;
        }

        // Retrieve an Integer value of an attribute of a message
        public int GetIntValue(String key)
        {
            // A missing key gives -1; a value that is not an integer throws
            // UTAttributeTypeException rather than returning a default.
            int retVal = -1;
            String tempKey = key.ToLower();
            for (int i = 0; i < messageKeys.Length; i++)
            {
                if (tempKey.Equals(this.messageKeys[i]))
                {
                    try
                    {
                        retVal = int.Parse(CleanEndings(this.messageContents[i]));
                    }
                    catch (System.FormatException)
                    {
                        // Middle guy dun goofed, terminate ourselves because our program is flawwed somewhere
                        throw new UTAttributeTypeException("Error: programmer has misused getIntValue in the UTMessage class.");

                    }

                }

            }
            return retVal;
        }

       
        public bool GetBoolValue(string key)
        {
            // A missing key gives false.
            bool retVal = false;
            String tempKey = key.ToLower();
            for (int i = 0; i < messageKeys.Length; i++)
            {
                if (tempKey.Equals(this.messageKeys[i]))
                {
                    try
                    {
                        retVal = Convert.ToBoolean(CleanEndings(this.messageContents[i]));
                    }
                    catch (System.FormatException)
                    {
                        // Middle guy dun goofed, terminate ourselves because our program is flawwed somewhere
                        throw new UTAttributeTypeException("Error: programmer has misused getIntValue in the UTMessage class.");

                    }
                }

            }
            return retVal;
        }

        // Retrieve a float value of an attribute of a message
        public float GetFloatValue(String key)
        {
            // A missing key gives -1.
            float retVal = -1;
            String tempKey = key.ToLower();
            for (int i = 0; i < messageKeys.Length; i++)
            {
                if (tempKey.Equals(this.messageKeys[i]))
                {
                    try
                    {
                        retVal = (float)Double.Parse(CleanEndings(this.messageContents[i]), CultureInfo.InvariantCulture);
                    }
                    catch (System.FormatException)
                    {
                        // Middle guy dun goofed, terminate ourselves because our program is flawwed somewhere
                        throw new UTAttributeTypeException("Error: programmer has misused getFloatValue in the UTMessage class.");

                    }
                }
            }
            return retVal;
        }

        public String MessageType
        {
            get { return this.messageName; }
        }

        public bool IsProperMessage()
        {
            return this.complete;
        }

        public virtual void SetMessage(String message)
        {
            this.originalMessage = message;

            // The constructor calls VerifyMatchingBrackets without this empty check, but an empty
            // string fails there anyway because it has no '{'.
            if (VerifyMatchingBrackets(message) && !message.Equals(""))
            {
                this.complete = true;
                PreParseMessage(message);
            }
            else
            {
                this.complete = false;
                messageKeys = messageContents = new String[1];
                messageKeys[0] = NONE;
                messageContents[0] = NONE;
            }
        }

        /// <summary>
        /// Determines whether this <see cref="UTMessage"/> is of specified type.
        /// </summary>
        /// <param name="type">The type to check against.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is the type specified; otherwise, <c>false</c>.
        /// </returns>
        public bool IsType(String type)
        {
            // Comparison is case-sensitive against the name as received.
            if (type.Equals(this.MessageType))
                return true;
            return false;
        }

        /// <summary>
        /// Gets the keys to retrieve values from this message.
        /// </summary>
        /// <returns>An array of strings that represent the keys.</returns>
        public String[] Keys
        {
            get { return this.messageKeys; }
        }

        /// <summary>
        /// Gets the values of this message.
        /// </summary>
        /// <returns>An array of strings representing the contents of the message.</returns>
        public String[] Values
        {
            get { return this.messageContents; }
        }
    }

    /// <summary>
    /// Wrapper class used to represent the current state of the self-bot.
    /// </summary>
    public class UTBotSelfState : UTBotState
    {
        /// <summary>Current total ammo.</summary>
        private int currentAmmo;

        /// <summary>Armour ammo remaining.</summary>
        private int armour;
        /// <summary>Array of strings of all the items in the inventory.</summary>
        private string[] inventory;

        /// <summary>
        /// Gets the current ammo of this state.
        /// </summary>
        /// <returns>An int that represents the current ammo of this state.</returns>
        public int CurrentAmmo
        {
            get {
                return this.currentAmmo;
            }
        }

        /// <summary>
        /// Gets the armour current value of this state.
        /// </summary>
        /// <returns>An int that represents the armour current value of this state.</returns>
        public int Armour
        {
            get {
                return this.armour;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UTBotSelfState"/> class.
        /// </summary>
        /// <param name="selfMessage">The self message.</param>
        internal UTBotSelfState(UTMessage selfMessage)
            : base(selfMessage)
        {
            // Base construction has already run UpdateState through the override, so these fields
            // are already set when this runs; this just sets them again.
            if (selfMessage != null && selfMessage.MessageType == UTMessage.SELF)
            {
                this.currentAmmo = selfMessage.GetIntValue(UTMessage.AMMO);
                // The server's tag is ARMOR; keys are lowered before matching.
                this.armour = selfMessage.GetIntValue(UTMessage.ARMOR);
            }

            // Create an array of empty strings big enough to hold each possible weapon type
            inventory = new string[Enum.GetValues(typeof(WeaponType)).Length];
            for (int x = 0; x < inventory.Length; x++)
                inventory[x] = "";
        }

        /// <summary>
        /// Updates the state of the bot with the "player message of this block"
        /// </summary>
        /// <param name="selfMessage">Self Player message of message block</param>
        internal override void UpdateState(UTMessage selfMessage)
        {
            if (selfMessage != null && selfMessage.MessageType == UTMessage.SELF)
            {
                this.currentAmmo = selfMessage.GetIntValue(UTMessage.AMMO);
                this.armour = selfMessage.GetIntValue(UTMessage.ARMOR);
               
                
            }
            base.UpdateState(selfMessage);
        }



        /// <summary>
        /// Adds an inventory item to the bot's record.
        /// </summary>
        /// <param name="msg">The inventory message that contains the information regarding the items found.</param>
        internal UTItem AddInventoryItem(UTMessage msg)
        {
            UTItem item = new UTItem(msg);
            if (item.IsItem(ItemType.Weapon))
            {
                // The slot gets the picked-up item's id, which ChangeWeapon sends; HasWeapon checks
                // only that the slot is non-empty.
                inventory[item.ActualClass] = msg.GetStringValue(UTMessage.ID);
            }
            return item;
        }

        /// <summary>
        /// Gets the inventory item ID.
        /// </summary>
        /// <param name="type">The weapon type.</param>
        /// <returns>A string representing the item ID.</returns>
        internal String GetInventoryItemID(WeaponType type)
        {
            return this.inventory[(int)type];
        }

        /// <summary>
        /// Determines whether this instance has a certain weapon in its inventory.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has weapon the specified type; otherwise, <c>false</c>.
        /// </returns>
        public bool HasWeapon(WeaponType type)
        {
            // A slot counts as held when it is not the empty string it was given at construction.
            if (inventory[(int)type] != "")
            {
                return true;
            }
            return false;
        }

        public bool IsCloseTo(UTVector location)
        {
            float distance = this.location.DistanceFrom(location);
            // Close means within 200 Unreal units, inclusive.
            if (distance <= 200)
            {
                return true;
            }
            return false;
        }

        public bool IsCloseTo(UTObject toObject)
        {
            float distance = this.location.DistanceFrom(toObject.Location);
            if (distance <= 200)
            {
                return true;
            }
            return false;
        }
    }

    


}
