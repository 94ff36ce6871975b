#region Using Directives

using System;
using System.Drawing;

#endregion

/// <summary>
/// Represents the CTF flag</summary>
internal class UTFlag:UTItem
{
    /// <summary> Creates the UTFlag which is of type UTItem<p>
    /// </summary>
    /// <remarks>See superclass for details</remarks>
    internal UTFlag(UTMessage msg, double ratio):base(msg, ratio)
    {
        team = msg.Team;

        // Only Red and -1 are checked; every other team, including Green, Gold and None, is drawn
        // Blue.
        if (team == (int) BotColour.Red)
            color = System.Drawing.Color.Red;
        else if (team == - 1)
        {
            color = System.Drawing.Color.LightGray;
            System.Console.WriteLine("incorrect color for UTFlag!");
        }
        else
            color = System.Drawing.Color.Blue;
        myBrush = new System.Drawing.SolidBrush(color);
        // Flags are drawn at three times the default marker size of 0.5.
        markerSize = 1.5;
    }
}
