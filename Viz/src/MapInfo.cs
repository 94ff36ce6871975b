#region Using Directives

using System;
using System.Text;
using System.Drawing;

#endregion

/// <summary>
/// Holds information about a particular map, such as its
/// logical name, its file name, ratio, and center
/// </summary>
public class MapInfo
{
    /// <summary>
    /// Parses one settings line, "Map Name: Map File : Center of Map: Scaling factor", where the
    /// center is "x,y" in image pixels.
    /// </summary>
    public MapInfo(System.String line)
    {
        System.String[] parts = line.Split(':');
        mapName = parts[0].Trim();
        fileName = parts[1].Trim();
        System.String[] center = parts[2].Split(',');
        mapCenter = new System.Drawing.Point(System.Int32.Parse(center[0]), System.Int32.Parse(center[1]));
        ratio = System.Single.Parse(parts[3], System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// MapCenter and Ratio are read-only, set by the constructor from the settings line.
    /// </summary>
    virtual public System.Drawing.Point MapCenter
    {
        get
        {
            return mapCenter;
        }
		
    }
    virtual public float Ratio
    {
        get
        {
            return ratio;
        }
		
    }
    private System.String mapName;
    private System.String fileName;
    private System.Drawing.Point mapCenter;
    private float ratio;
    public System.String MapName
    {
        get
        {
            return mapName;
        }
		
    }
    public System.String FileName
    {
        get
        {
            return fileName;
        }
		
    }
	
    public override System.String ToString()
    {
        return "MapInfo: " + mapName + " " + fileName + " " + mapCenter + " " + ratio;
    }
}
