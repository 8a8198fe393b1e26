namespace Archives
{
    using System;

    /// <summary>
    /// Container parse failure: input too short or a section offset inside the header.
    /// </summary>
    public class ContainerException: Exception
    {
        public ContainerException(string message)
            : base(message) { }
    }
}
