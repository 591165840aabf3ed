/*
 * A plain exception type named for an incorrect triple, with the standard empty, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace Norterio.SetGame.Objects.Exceptions
{
    public class IncorrectSetException : Exception
    {
        public IncorrectSetException () { }

        public IncorrectSetException (string message)
            : base (message) { }

        public IncorrectSetException (string message, Exception innerException)
            : base (message, innerException) { }
    }
}
