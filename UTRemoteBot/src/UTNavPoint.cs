namespace UTRemoteBot
{
    /// <summary>
    /// This class models a navigation point of the map, that is, a location that can be reached.
    /// </summary>
    /// <remarks>
    /// An instance of this class stores information about a navigation point.
    /// </remarks>
    public class UTNavPoint : UTPoint
    {
        /// <summary>
        /// Constructor for the UTNavPoint class.
        /// </summary>
        internal UTNavPoint(UTMessage navMessage) : base(navMessage) {       }
        /// <summary>
        /// Constructor for the UTNavPoint class.
        /// </summary>
        internal UTNavPoint(string id, UTVector location, bool isReachable) : base(id, location, isReachable) { }

    }
}
