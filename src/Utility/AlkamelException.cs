/*
 * Exception type whose constructors pass an optional message and inner exception straight to the
 * base Exception.
 */
using System;

namespace UniversalTimingClient.Utility
{
    public class AlkamelException : Exception
    {
        public AlkamelException() { }

        public AlkamelException(string message) : base(message) { }

        public AlkamelException(string message, Exception inner) : base(message, inner){ }
    }
}
