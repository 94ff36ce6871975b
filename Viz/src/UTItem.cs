#region Using Directives

using System;
using System.Drawing;
using Point = System.Drawing.Point;

#endregion

/// <summary>
/// Elements of the map, such as self, players, flags, 
/// health, inventory, and shockCombo.
/// </summary>
public class UTItem
{
    public enum BotColour
    {
        Red = 0, 
        Blue = 1, 
        Green = 2, 
        Gold = 3, 
        None = 255
    }

    /// <summary> </summary>
    /// <returns>double array of locations</returns>
    public double[] getMapLocation()
    {
        // The array is returned by reference, so callers can change this item's position.
        return location;
    }
    /// <summary> </summary>
    /// <returns>String id
    /// </returns>

    public string getID()
    {
        return id;
    }
    /// <summary> </summary>
    /// <returns>String type
    /// </returns>

    public string getType()
    {
        return type;
    }
    /// <summary> Creates an object that appears in the game</summary>
    /// <param name="msg">Message declaring the object, such as health</param>
    /// <param name="ratio">The ratio between the map image and the 
    /// actual cooridinates in the game</param>
    public UTItem(UTMessage msg, double ratio)
    {
        // The arrays are allocated first, so even a null message leaves valid zeroed arrays; the
        // type, id, brush and pen stay null.
        rot = new double[3];
        location = new double[3];
        if (msg == null)
        {
            System.Console.Error.WriteLine("Null message from programmer error probably.");
        }
        else
        {
            this.type = msg.MsgType;
            id = (string) msg.getValue(UTMessage.ID, 0);
            try
            {
                // A missing coordinate makes Double.Parse receive null, which throws
                // ArgumentNullException, not FormatException, so that case is not caught here.
                location[0] = Double.Parse((System.String) msg.getValue(UTMessage.LOCATION, 0), System.Globalization.CultureInfo.InvariantCulture);
                location[1] = Double.Parse((System.String) msg.getValue(UTMessage.LOCATION, 1), System.Globalization.CultureInfo.InvariantCulture);
                location[2] = Double.Parse((System.String) msg.getValue(UTMessage.LOCATION, 2), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (System.FormatException)
            {
                System.Console.Error.WriteLine("Error: wrong type of message passed into UTItem constructor.");
                location[0] = 0;
                location[1] = 0;
                location[2] = 0;
            }
            this.ratio = ratio;
            color = System.Drawing.Color.Black;
            myBrush = new SolidBrush(color);
            myPen = new Pen(System.Drawing.Color.Black, 1);
        }
    }
    /// <summary> Paints a circle on two dimensional  graphics with specific
    /// colors representing particular objects</summary>
    /// <param name="g">The 2D graphics object for painting</param>
    public virtual void  paintComponent(System.Drawing.Graphics g)
    {
        // markerSize is given in map units, so it is multiplied by ratio, while positions are
        // divided by ratio.
        double objectSize = markerSize * ratio;
        using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
            g.FillEllipse(brush, (int) ((mapX + location[0] / ratio) - (objectSize / 2)), (int) ((mapY + location[1] / ratio) - (objectSize / 2)), (int) objectSize, (int) objectSize);
    }
    /// <summary> Draw to a graphics object, similar to paint</summary>
    /// <param name="g">Graphics object</param>
    /// <param name="mapXc">center of map, x</param>
    /// <param name="mapYc">center of map, y</param>
    /// <param name="scale">amount to scale up from map image.  When
    /// map image is not scaled it is the same resolution as the game,
    /// so this is 1.0</param>
    public virtual void  draw(Graphics g, int mapXc, int mapYc, double scale)
    {
        int xSize = (int) (markerSize * ratio * scale);
        // Subtracting half the size centers the marker on the point; xSize / 2 is integer
        // division, so a size of 3 shifts by 1.
        int xxPos = (int) (mapXc + (location[0] / ratio) * scale - xSize / 2);
        int yyPos = (int) (mapYc + (location[1] / ratio) * scale - xSize / 2);
        g.FillEllipse(myBrush, xxPos, yyPos, xSize, xSize);
        g.DrawEllipse(myPen, xxPos, yyPos, xSize, xSize);
    }

    protected internal System.String id;
    protected internal double[] location;
    protected internal double[] rot;
    protected internal string name;
    protected internal int mapX;
    protected internal int mapY;
    protected internal double ratio;
    protected internal System.Drawing.Color color;
    /// <summary>
    /// The default team is None, 255; only subclasses set it from the message.
    /// </summary>
    protected internal int team = (int) BotColour.None;
    protected System.String type;
    protected System.Drawing.Brush myBrush;
    protected System.Drawing.Pen myPen;
    protected internal double markerSize = 0.5;
}
