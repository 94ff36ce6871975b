/*
 * Draws a map image scaled to fit the control, with equal margins on the spare axis, then draws
 * two lists of items over it at positions relative to the map's centre. Items are added with
 * addStaticItem and addDynamicItem. clearDynamicItems empties only the dynamic list, while
 * assigning MapInfo replaces the image and empties both lists. Painting runs through the Paint
 * event and reads both lists on the control's thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

public class UTMap : UserControl
{
	protected PaintEventHandler thePainter;
	internal System.String name;
	internal System.Drawing.Point mapCenter;
	internal double ratio;
	internal System.String selectedPlayer;
	internal System.Drawing.Image background;
	internal ArrayList staticObj;
	internal ArrayList dynamicObj;
	
	/// <summary>
	/// Leaves background null, so painting draws only a border until MapInfo is assigned.
	/// </summary>
	public UTMap()
	{
		Paint += new PaintEventHandler(paintComponent);
	}
	
	public UTMap(MapInfo nfo)
	{
		staticObj = new ArrayList(10);
		dynamicObj = new ArrayList(10);
		name = nfo.MapName;
		mapCenter = nfo.MapCenter;
		ratio = nfo.Ratio;
		selectedPlayer = "";
		background = Image.FromFile(nfo.FileName);
		
		Paint += new PaintEventHandler(paintComponent);
	}
	/// <summary>
	/// Unlike the constructors, this also turns on double buffering. It discards every static and
	/// dynamic item, so navigation points added for an earlier map are lost. It does not repaint by
	/// itself; the new map shows on a later refresh.
	/// </summary>
	virtual public MapInfo MapInfo
	{
		set
		{
			MapInfo nfo = value;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.UpdateStyles();
			staticObj = new ArrayList(10);
			dynamicObj = new ArrayList(10);
			name = nfo.MapName;
			mapCenter = nfo.MapCenter;
			ratio = nfo.Ratio;
			selectedPlayer = "";
			// Image.FromFile throws if the image file cannot be loaded.
			background = Image.FromFile(nfo.FileName);
		}
		
	}
	virtual public double Ratio
	{
		get
		{
			return ratio;
		}
		
	}
	virtual public void  addStaticItem(UTItem newItem)
	{
		staticObj.Add(newItem);
	}
	virtual public void  addDynamicItem(UTItem newItem)
	{
		dynamicObj.Add(newItem);
	}
	virtual public void  clearDynamicItems()
	{
		dynamicObj.Clear();
	}
	private void  paintEmptyComponent(System.Object ob, System.Windows.Forms.PaintEventArgs ev)
	{
		System.Drawing.Graphics g = ev.Graphics;
		System.Drawing.Rectangle r = ev.ClipRectangle;
		System.Drawing.Pen p = System.Drawing.Pens.Black;
		
		// Remove 1 off width and height so it is flush with edge of panel.
		r.Width -= 1;
		r.Height -= 1;
		g.DrawRectangle(p, r);
	}
	
	private void  paintComponent(System.Object ob, System.Windows.Forms.PaintEventArgs ev)
	{
		// If there is no map, just draw a border.
		if (background == null)
		{
			paintEmptyComponent(ob, ev);
			return;
		}
		
		System.Drawing.Graphics g = ev.Graphics;
		System.Drawing.Size sz = base.Size;
		int xOrigin, xEnd, yOrigin, yEnd;
		int width = background.Width;
		int height = background.Height;
		int xc, yc;
		
		// Work out the offset of the map and the size of the map
		// so that the map fits in the panel: the axis with the smaller scale limits it.
		if ((double) sz.Height / (double) height < (double) sz.Width / (double) width)
		{
			double scale = (double) sz.Height / (double) height;
			yOrigin = 0;
			yEnd = sz.Height;
			xOrigin = (sz.Width - (int) (scale * width)) / 2;
			xEnd = xOrigin + (int) (scale * width);
		}
		else
		{
			double scale = (double) sz.Width / (double) width;
			xOrigin = 0;
			xEnd = sz.Width;
			yOrigin = (sz.Height - (int) (scale * height)) / 2;
			yEnd = yOrigin + (int) (scale * height);
		}
		// Recomputed from the integer width actually drawn, so item positions match the truncated
		// image; 448/1000 gives 0.448 in the example above.
		double s = (double) (xEnd - xOrigin) / (double) width;
		
		// mapCenter is in image pixels, and xc, yc is where it lands on screen. In the example, a
		// centre of (500,250) maps to (224,231), and every item is drawn relative to that point.
		xc = xOrigin + (int) (mapCenter.X * s);
		yc = yOrigin + (int) (mapCenter.Y * s);
		
		// Draw the map
		g.DrawImage(background, SupportClass.CreateRectangle(xOrigin, yOrigin, xEnd, yEnd), SupportClass.CreateRectangle(0, 0, width, height), System.Drawing.GraphicsUnit.Pixel);
		
		// Static items are drawn first, so dynamic items appear on top of them.
		for (int i = 0; i < staticObj.Count; i++)
		{
			UTItem u = (UTItem) staticObj[i];
			u.draw(g, xc, yc, s);
		}
		for (int i = 0; i < dynamicObj.Count; i++)
		{
			UTItem u = (UTItem) dynamicObj[i];
			u.draw(g, xc, yc, s);
		}
	}
} // End of Class "UTMap"
