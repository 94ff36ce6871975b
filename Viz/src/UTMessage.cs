/*
 * Parses one text line of the form TYPE {attribute} {attribute} ... into a trimmed type string and
 * a table of UTAttribute objects keyed by each attribute's type. The constructor walks the braces
 * with a depth counter so that nested groups stay inside one attribute. It throws if the line ends
 * inside a group. Accessors then look attributes up by key, and the constants name the message
 * types and attribute keys that callers compare against.
 */
using System;
using System.Collections;

public class UTMessage
{
	private System.String type;
	private System.Collections.Hashtable attribMap;
	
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
	public static readonly System.String CONTROLLER = "Controller";
	
	public UTMessage(System.String msg)
	{
		attribMap = new Hashtable();
		
		// With no '{' at all, IndexOf gives -1 and Substring throws ArgumentOutOfRangeException.
		int i = msg.IndexOf('{');
		type = msg.Substring(0, i);
		type = type.Trim();
		
		int msglen = msg.Length;
		int openParen = 0;
		
		// Handle nested parenthises by acting like a stack...
		i = i + 1;
		// Example "PLR {Name Bob} {Team 1}": the first group ends at the '}' at index 13, giving
		// "Name Bob". The next '{' is at 15, so i becomes 16. "Team 1" ends at 22, no further '{'
		// is found, and i and j are set to 23, the length, which ends the loop.
		for (int j = i; j < msglen; j++)
		{
			char c = msg[j];
			if (c == '{')
			{
				openParen++;
			}
			if (c == '}')
			{
				// A '}' while openParen is above zero closes a nested group, not the attribute.
				if (openParen > 0)
				{
					openParen--;
				}
				else
				{
					UTAttribute a = new UTAttribute(msg.Substring(i, j - i));
					SupportClass.PutElement(attribMap, a.AttribType, a);
					// Move j onto the next open parenthesis, if there is one; the loop's step
					// then lands on the group's first character.
					j = msg.IndexOf('{', j);
					if (j == - 1)
						i = j = msglen;
					else
						i = j + 1;
				}
			}
		}
		
		// i reaches the length only after the last group closed with no '{' following it. "PLR
		// {Name Bob" leaves i at 5 against a length of 13 and throws.
		if (i != msglen)
		{
			throw new System.ArgumentException("UTMessage: parenthesis mismatch");
		}
	}
	virtual public System.String MsgType
	{
		get
		{
			return type;
		}
		
	}
	virtual public int Team
	{
		get
		{
			// -1 is returned when the Team value does not parse as a whole number.
			int ret = - 1;
			try
			{
				ret = System.Int32.Parse((System.String) getValue(TEAM, 0));
			}
			catch (System.FormatException)
			{
				System.Console.Error.WriteLine("Programmer tried to get a team value from a wrong message type.");
			}
			return ret;
		}
		
	}
	virtual public System.String Name
	{
		get
		{
			System.String ret = (System.String) getValue(NAME, 0);
			if (ret == null)
			{
				System.Console.Error.WriteLine("Error: Programmer attempted to call getName on something with no name.");
				ret = "";
			}
			return ret;
		}
		
	}
	/// <summary>
	/// Order follows the Hashtable, not the order of the groups in the line.
	/// </summary>
	virtual public ArrayList AllData
	{
		get
		{
			return SupportClass.CreateCollection(attribMap.Values);
		}
		
	}
	virtual public UTAttribute getAttrib(System.String type)
	{
		return (UTAttribute) attribMap[type];
	}
	/// <summary>
	/// For a type with no attribute the Hashtable lookup yields null, so the getValue call throws
	/// NullReferenceException.
	/// </summary>
	virtual public System.Object getValue(System.String type, int index)
	{
		return ((UTAttribute) attribMap[type]).getValue(index);
	}
	/// <summary>
	/// Gives the type and then each attribute's text, each followed by a space, in Hashtable order.
	/// </summary>
	override public System.String ToString()
	{
		System.String ret = type + " ";
		ArrayList vals = AllData;
		while (vals.Count != 0)
		{
			System.Object v = vals[0];
			vals.RemoveAt(0);
			ret = ret + v.ToString() + " ";
		}
		return ret;
	}
	virtual public bool isType(System.String othType)
	{
		// Comparison ignores case, so "plr" matches PLAYER.
		return type.ToUpper().Equals(othType.ToUpper());
	}
} // End of Class "UTMessage"
