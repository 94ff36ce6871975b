/*
 * Connects to a game server, reads its line-based messages on a background thread and turns them
 * into items on the window's map control. Each line becomes a UTMessage, and its handling is
 * marshalled to the window's thread with Invoke. There, INFO switches maps, BEG clears dynamic
 * items and player names, item messages add markers and END repaints. connect and disconnect share
 * the done flag, guarded by its monitor, which the reader checks after each line. Map descriptions
 * are loaded once from an initialization file and kept by name in mapMap.
 */
using System;

public class Viz:IThreadRunnable
{
	public static readonly System.String INFO = "NFO";
	public static readonly System.String INVENTORY = "INV";
	public static readonly System.String PLAYER = "PLR";
	public static readonly System.String FLAG = "FLG";
	public static readonly System.String DOM_POINT = "DOM";
	public static readonly System.String GAME_STATUS = "GAM";
	public static readonly System.String NAV_POINT = "NAV";
	public static readonly System.String BEGIN_MSG = "BEG";
	public static readonly System.String END_MSG = "END";
	public static readonly System.String ID = "Id";
	public static readonly System.String LOCATION = "Location";
	public static readonly System.String TIME = "Time";
	public static readonly System.String ROTATION = "Rotation";
	public static readonly System.String VELOCITY = "Velocity";
	public static readonly System.String NAME = "Name";
	public static readonly System.String TEAM = "Team";
	public static readonly System.String HEALTH = "Health";
	public static readonly System.String WEAPON = "Weapon";
	public static readonly System.String CUR_AMMO = "CurrentAmmo";
	public static readonly System.String ARMOR = "Armor";
	public static readonly System.String PLR_SCORES = "PlayerScores";
	public static readonly System.String TEAM_SCORES = "TeamScores";
	public static readonly System.String DOM_POINTS = "DomPoints";
	public static readonly System.String HAVE_FLAG = "HaveFlag";
	public static readonly System.String ENEMY_HAS_FLAG = "EnemyHasFlag";
	/// <summary>
	/// Starts as a control built from the first loaded map, which is not the window's control.
	/// After an INFO message naming a known map, it becomes the window's own control.
	/// </summary>
	private UTMap levelMap;
	private VizUI window;
	/// <summary>
	/// Guarded by Monitor on itself; true tells the reader thread to stop.
	/// </summary>
	protected internal ReferenceBoolean done;
	protected internal System.String gameType;
	protected internal System.Collections.Hashtable mapMap;
	private System.Collections.ArrayList playerList;
	/// <summary>
	/// The connection the newest reader was started with. A reader clears it on exit only if it has
	/// not been replaced.
	/// </summary>
	private Connection sock = null;
	protected internal SupportClass.ThreadClass connectionThread = null;
	
	public Viz(VizUI mainWindow, System.String initFile)
	{
		done = new ReferenceBoolean();
		gameType = "";
		mapMap = new System.Collections.Hashtable();
		playerList = new System.Collections.ArrayList(10);
		
		loadMaps(initFile);
		
		window = mainWindow;
	}
	public bool isConnected()
	{
		bool b;
		System.Threading.Monitor.Enter(done);
		try
		{
			b = (!done.boolean);
		}
		finally
		{
			System.Threading.Monitor.Exit(done);
		}
		return b;
	}
	virtual public UTMap UTMap
	{
		get
		{
			return levelMap;
		}
		
	}
	virtual public System.Collections.ArrayList PlayerList
	{
		get
		{
			return playerList;
		}
		
	}
	/// <summary>
	/// Closes any earlier connection first. If the Connection constructor throws, the flag and the
	/// thread are left as they were. The flag is cleared before the thread starts so that the new
	/// reader does not exit at once.
	/// </summary>
	virtual public void  connect(System.String server)
	{
		if (sock != null)
			sock.close();
		sock = new Connection(server);
		
		
		System.Threading.Monitor.Enter(done);
		try
		{
			done.boolean = false;
		}
		finally
		{
			System.Threading.Monitor.Exit(done);
		}
		
		connectionThread = new SupportClass.ThreadClass(new System.Threading.ThreadStart(this.Run), "Viz");
		
		connectionThread.Start();
	}
	/// <summary>
	/// Only sets the flag. The reader notices it after its current readLine returns and that line
	/// is handled, then closes the connection itself, so a blocked read keeps the thread alive
	/// until a line arrives. Clearing connectionThread makes a second call do nothing.
	/// </summary>
	virtual public void  disconnect()
	{
		if (connectionThread != null)
		{
			System.Threading.Monitor.Enter(done);
			try
			{
				done.boolean = true;
			}
			finally
			{
				System.Threading.Monitor.Exit(done);
			}
			connectionThread = null;
		}
	}
	
	virtual public void  Run()
	{
		// This thread reads and closes only the connection it was started with, so a new one
		// made by connect is left to its own thread.
		Connection connection = sock;
		bool donecopy;
		System.Threading.Monitor.Enter(done);
		try
		{
			donecopy = done.boolean;
		}
		finally
		{
			System.Threading.Monitor.Exit(done);
		}
		
		try
		{
			// donecopy is a local copy read under the lock once per line, so the lock is never
			// held across the blocking read.
			while (!donecopy)
			{
				System.String line = connection.readLine();
				// Null means the server has closed the connection.
				if (line == null)
					break;
				UTMessage msg = new UTMessage(line);
				
				// Handled on the window's thread, which also paints the map and its items.
				window.Invoke(new System.Windows.Forms.MethodInvoker(delegate
				{
					try
					{
						if (msg.isType(INFO))
						{
							// Takes the text after the first '-', or the whole name if there is
							// none, and lower-cases it: "Game-MyMap" becomes "mymap". The
							// Hashtable lookup is case-sensitive, so only map names stored in
							// lower case can match.
							System.String name = (System.String) msg.getValue("Level", 0);
							name = name.Substring(name.IndexOf('-') + 1).ToLower();
							MapInfo nfo = (MapInfo) mapMap[name];
							if (nfo != null)
							{
								// updateMap reuses the window's control and empties its items;
								// levelMap then points at that control.
								playerList.Clear();
								window.updateMap(nfo);
								levelMap = window.UTMap;
							}
							else
							{
								System.Console.Error.WriteLine("Map " + name + " not found");
							}
						}
						else if (msg.isType(INVENTORY))
						{
							levelMap.addDynamicItem(new UTInventory(msg, levelMap.Ratio));
						}
						else if (msg.isType(PLAYER))
						{
							// The name goes into playerList even if building the UTPlayer then
							// throws UTItemException.
							playerList.Add(msg.getValue(NAME, 0));
							levelMap.addDynamicItem(new UTPlayer(msg, levelMap.Ratio));
						}
						else if (msg.isType(FLAG))
						{
							levelMap.addDynamicItem(new UTFlag(msg, levelMap.Ratio));
						}
						else if (msg.isType(BEGIN_MSG))
						{
							// BEG to END frames one snapshot: dynamic items are cleared here,
							// added per message, and shown by the refresh at END.
							playerList.Clear();
							levelMap.clearDynamicItems();
						}
						else if (msg.isType(END_MSG))
						{
							levelMap.Refresh();
							window.Refresh();
						}
						else if (msg.isType(NAV_POINT))
						{
							levelMap.addStaticItem(new UTNavigation(msg, levelMap.Ratio));
						}
						else if (msg.isType(GAME_STATUS))
						{
						}
					}
					catch (UTItemException e)
					{
						// A bad item message is logged and skipped, and the reader carries on with
						// the next line.
						System.Console.Error.WriteLine(e);
					}
				}));
				
				// Update done variable from property in case Viz has been stopped.
				System.Threading.Monitor.Enter(done);
				try
				{
					donecopy = done.boolean;
				}
				finally
				{
					System.Threading.Monitor.Exit(done);
				}
			}
		}
		catch (System.IO.IOException e)
		{
			System.Console.Error.WriteLine("Viz: " + e);
		}
		catch (System.InvalidOperationException e)
		{
			// The connection was closed by connect, or the window has gone.
			System.Console.Error.WriteLine("Viz: " + e);
		}
		finally
		{
			try
			{
				connection.close();
				// Clears sock only if it still holds this thread's connection, so a newer one set
				// by connect is kept.
				System.Threading.Interlocked.CompareExchange(ref sock, null, connection);
			}
			catch (System.IO.IOException)
			{
				System.Console.Error.WriteLine("Viz: Failed to close socket properly on exiting thread");
			}
		}
	}
	
	/// <summary>
	/// Loads the maps listed in filename.
	/// </summary>
	/// <param name="filename">The name of the file to load the maps from. The file is an initialization file where each
	/// line describes one map as follows.</param>
	/// <pre>
	/// Map Name: Map File : Center of Map: Scaling factor
	/// </pre>
	private void  loadMaps(System.String filename)
	{
		System.IO.StreamReader mapFile = null;
		System.String curLine = null;
		
		try
		{
			mapFile = new System.IO.StreamReader(filename, System.Text.Encoding.UTF8);
			
			curLine = mapFile.ReadLine();
			for (; curLine != null; curLine = mapFile.ReadLine())
			{
				MapInfo map = new MapInfo(curLine);
				// Keyed by MapName; Run looks up lower-cased level names in this table.
				SupportClass.PutElement(mapMap, map.MapName, map);
			}
			System.Collections.ArrayList maps = SupportClass.CreateCollection(mapMap.Values);
			// The first entry follows Hashtable order, not file order. An empty file makes maps[0]
			// throw ArgumentOutOfRangeException, which the VizUI constructor reports before
			// exiting.
			levelMap = new UTMap((MapInfo) maps[0]);
		}
		finally
		{
			if (mapFile != null)
				mapFile.Close();
		}
	}
} // End of Class "Viz"
