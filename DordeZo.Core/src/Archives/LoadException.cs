/*
 * Exception carrying a message and optionally an inner cause, adding nothing beyond the base
 * Exception constructors.
 */
namespace Archives
{
    using System;

    public class LoadException: Exception
    {
        public LoadException(string message)
            : base(message) { }
        
        public LoadException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
