using System;

namespace UTRemoteBot
{
    /// <summary>
    /// The exception thrown when the data type of an attribute value is incorrect.
    /// </summary>
    public class UTAttributeTypeException : Exception
    {
        /// <summary>
        /// Passes the message straight to the base Exception.
        /// </summary>
        public UTAttributeTypeException(string message) : base(message) { }
    }
}
