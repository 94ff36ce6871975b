/// <summary>
/// Map item for a navigation point, drawn with an olive-drab brush.
/// </summary>
internal class UTNavigation:UTItem
{
	public UTNavigation(UTMessage msg, double ratio):base(msg, ratio)
	{
		color = System.Drawing.Color.OliveDrab;
		myBrush = new System.Drawing.SolidBrush(color);
	}
} // End of Class "UTNavigation"
