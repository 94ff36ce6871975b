/*
 * Turns a player message into a map marker: a circle filled by team colour, a black outline, a
 * facing line of fixed length and the player's name. Heading and colour are worked out once in the
 * constructor. draw only converts the stored location to screen pixels, and Highlight swaps the
 * fill to white.
 */
using System;
using System.Drawing;

internal class UTPlayer:UTItem
{
	private Color myColor;
	private Brush myHighLightBrush;
	private int xDir;
	private int yDir;
	protected internal bool highlight = false;
	private Font f = new Font("Verdana", 12f);
	private StringFormat s = new StringFormat();
	
	public UTPlayer(UTMessage msg, double ratio):base(msg, ratio)
	{
		name = msg.Name;
		team = msg.Team;
		
		// Only the second rotation value is used. It is parsed with the invariant culture, so a
		// '.' decimal point reads the same under any locale.
		rot[1] = Double.Parse((System.String) msg.getValue(UTMessage.ROTATION, 1), System.Globalization.CultureInfo.InvariantCulture);
		rot[1] = rot[1] / 65535 * 2 * Math.PI;
		xDir = (int) (Math.Cos(rot[1]) * 20);
		yDir = (int) (Math.Sin(rot[1]) * 20);
		
		if (name == null)
			name = "Unknown Bot";
		
		// Team -1, which Team returns for a non-numeric value, and any value matching no BotColour
		// member fall through to gray.
		if (team == (int) BotColour.Red)
			color = Color.Red;
		else if (team == (int) BotColour.Blue)
			color = Color.Blue;
		else if (team == (int) BotColour.Green)
			color = Color.Green;
		else if (team == (int) BotColour.Gold)
			color = Color.Gold;
		else
			color = Color.Gray;
		
		myColor = color;
		
		myBrush = new SolidBrush(myColor);
		myHighLightBrush = new SolidBrush(Color.White);
		myPen = new Pen(Color.Black, 2);
	}
	virtual public System.String Name
	{
		get
		{
			return name;
		}
		
	}
	virtual public bool Highlight
	{
		set
		{
			this.highlight = value;
		}
		
	}
	public override void  draw(System.Drawing.Graphics g, int mapXc, int mapYc, double scale)
	{
		int size = (int) (markerSize * ratio * 2);
		int halfSize = size / 2;
		// World coordinates divided by ratio give image pixels, and multiplying by scale gives
		// screen pixels from the map centre. Example: mapXc 100, location 500, ratio 10, scale 0.5
		// and size 8 give 100 + 25 - 4 = 121.
		int x = (int) (mapXc + (location[0] / ratio) * scale - size / 2);
		int y = (int) (mapYc + (location[1] / ratio) * scale - size / 2);
		
		if (!highlight)
			g.FillEllipse(myBrush, x, y, size, size);
		else
			g.FillEllipse(myHighLightBrush, x, y, size, size);
		
		g.DrawEllipse(myPen, x, y, size, size);
		
		// Draw a line for the direction that the player is facing.
		g.DrawLine(myPen, x + halfSize, y + halfSize, x + halfSize + xDir, y + halfSize + yDir);
		
		// Draw the players name.
		g.DrawString(name, f, System.Drawing.Brushes.White, new System.Drawing.Rectangle((int) ( - size / 2 + mapXc + (location[0] / ratio) * scale) + 10, (int) ( - size / 2 + mapYc + (location[1] / ratio) * scale), 200, 20), s);
	}
} // End of Class "UTPlayer"
