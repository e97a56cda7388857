using System;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Thrown when a device answers a command with a negative acknowledgement or not at all.
    /// </summary>
    public class CommandNotAcknowledgedException : Exception
    {
        public CommandNotAcknowledgedException()
            : base("The device did not acknowledge the command.")
        {
        }

        public CommandNotAcknowledgedException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The response byte shows as two hex digits, e.g. 21 as 0x15.
        /// </summary>
        public CommandNotAcknowledgedException(DeviceCommands command, byte response)
            : base(string.Format("The device did not acknowledge the command {0} (0x{1:X2}).", command, response))
        {
            Command = command;
            Response = response;
        }

        /// <summary>
        /// Null unless the command and response constructor was used; Response is then 0.
        /// </summary>
        public DeviceCommands? Command { get; private set; }

        public byte Response { get; private set; }
    }
}
