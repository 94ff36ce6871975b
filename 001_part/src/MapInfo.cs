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
    /// MapCenter and Ratio are read-only, and no constructor is shown, so every field keeps its
    /// default: an empty point, 0 and null.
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
        return new System.Text.StringBuilder("MapInfo: " + mapName + " " + fileName + " " + mapCenter + " " + ratio).ToString();
    }
}
