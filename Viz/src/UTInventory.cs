#region Using Directives

using System.Drawing;

#endregion

/// <summary>
/// Represents an item in the map that is a specific item to
/// be obtained by a bot, shock combo twins, keg, and etc.  Specifically an 
/// instance of weapons</summary>
internal class UTInventory:UTItem
{
    /// <summary> Creates an UTInventory item, which is an UTItem</summary>
    /// <remarks>See superclass, UTItem, for details</remarks>
    /// <seealso cref="UTItem"></seealso>
    public UTInventory(UTMessage msg, double ratio):base(msg, ratio)
    {
        color = System.Drawing.Color.Magenta;
        // The base brush was made in black, so it must be rebuilt after the color changes; the
        // outline pen stays black.
        myBrush = new System.Drawing.SolidBrush(color);
    }
}
