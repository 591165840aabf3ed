/*
 * An exception type raised by Set when a fourth card is added, with the usual empty, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace Norterio.SetGame.Objects.Exceptions
{
    public class SetCanContainOnlyThreeElementsException : Exception
    {
        public SetCanContainOnlyThreeElementsException() {}

        public SetCanContainOnlyThreeElementsException(string message)
            : base(message) {}

        public SetCanContainOnlyThreeElementsException(string message, Exception innerException) 
            : base(message, innerException) {}
    }
}
