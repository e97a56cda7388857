using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The set of error, warning and information codes a device reported after its last command.
    /// Codes are plain strings; a code is held in at most one of the three lists at a time.
    /// </summary>
    public class ErrorState
    {
        /// <summary>
        /// The codes the drivers set when they refuse to work because of a licence limit: no
        /// licence, and the unlicensed limits on lines per receipt, price and quantity.
        /// </summary>
        public static readonly string[] AllLicenseLimitations =
        {
            StringTable.GetString2 ( -1981892202 ),
            StringTable.GetString2 ( -1981918429 ),
            StringTable.GetString2 ( -1981919010 ),
            StringTable.GetString2 ( -1981919145 )
        };

        private readonly List<string> errors = new List<string>();
        private readonly List<string> warnings = new List<string>();
        private readonly List<string> information = new List<string>();

        public ErrorState()
        {
        }

        /// <summary>
        /// An error state holding one error code.
        /// </summary>
        public ErrorState(string error)
            : this(error, HardwareErrorSeverity.Error)
        {
        }

        public ErrorState(string error, HardwareErrorSeverity severity, Device sender = null)
        {
            Sender = sender;
            Set(error, severity);
        }

        public ErrorState(string error, HardwareErrorSeverity severity, Device sender, DeviceCommands command)
            : this(error, severity, sender)
        {
            DeviceCommand = command;
        }

        public List<string> Errors
        {
            get { return errors; }
        }

        public List<string> Warnings
        {
            get { return warnings; }
        }

        public List<string> Information
        {
            get { return information; }
        }

        /// <summary>
        /// The number of errors and warnings held.
        /// </summary>
        public int Count
        {
            get { return errors.Count + warnings.Count; }
        }

        public Device Sender { get; set; }

        /// <summary>
        /// The command during which the state was set, if any.
        /// </summary>
        public DeviceCommands? DeviceCommand { get; set; }

        public void Set(string code, HardwareErrorSeverity severity)
        {
            if (severity == HardwareErrorSeverity.Warning)
                SetWarning(code);
            else
                SetError(code);
        }

        public void SetError(string code)
        {
            Unset(code);
            errors.Add(code);
        }

        public void SetWarning(string code)
        {
            Unset(code);
            warnings.Add(code);
        }

        public void SetInformation(string code)
        {
            Unset(code);
            information.Add(code);
        }

        /// <summary>
        /// Removes the code from every list. Returns true if it was held.
        /// </summary>
        public bool Unset(string code)
        {
            bool removed = errors.Remove(code);
            removed |= warnings.Remove(code);
            removed |= information.Remove(code);
            return removed;
        }

        public bool UnsetError(string code)
        {
            return errors.Remove(code);
        }

        /// <summary>
        /// True if the code is held, as an error, a warning or information.
        /// </summary>
        public bool Check(string code)
        {
            return errors.Contains(code) || warnings.Contains(code) || information.Contains(code);
        }

        public bool Check(IEnumerable<string> codes)
        {
            return codes.Any(Check);
        }

        public bool CheckError(string code)
        {
            return errors.Contains(code);
        }

        public bool CheckError(IEnumerable<string> codes)
        {
            return codes.Any(errors.Contains);
        }

        public bool CheckWarning(string code)
        {
            return warnings.Contains(code);
        }

        public bool CheckWarning(IEnumerable<string> codes)
        {
            return codes.Any(warnings.Contains);
        }

        /// <summary>
        /// Replaces the codes held with those of another state.
        /// </summary>
        public void Load(ErrorState other)
        {
            Clear();
            if (other == null)
                return;

            errors.AddRange(other.errors);
            warnings.AddRange(other.warnings);
            information.AddRange(other.information);
            DeviceCommand = other.DeviceCommand;
            Sender = other.Sender ?? Sender;
        }

        public void Clear()
        {
            errors.Clear();
            warnings.Clear();
            information.Clear();
            DeviceCommand = null;
        }

        public override string ToString()
        {
            return string.Join(", ", errors.Concat(warnings));
        }
    }
}
