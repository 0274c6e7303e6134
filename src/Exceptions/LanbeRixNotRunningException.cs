/*
 * Signals that the broadcaster is not running, prefixing the caller's detail with a fixed message.
 */
using System;

namespace LanbeRix.Exceptions
{
    public class LanbeRixNotRunningException : Exception
    {
        public LanbeRixNotRunningException(string message) : base("Torvevan Broadcaster is not running: " + message)
        {
        }
    }
}
