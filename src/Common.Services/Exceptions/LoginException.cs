/*
 * Custom exception deriving from Exception, with the usual parameterless, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace Common.Services.Exceptions
{
    public class LoginException : Exception
    {
        public LoginException()
        {
        }

        public LoginException(string message)
            : base(message)
        {
        }

        public LoginException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
