/*
 * Plain data holder: ModelName and SerialNumber start as empty strings, while the other fields
 * start unset.
 */
using System;

namespace Warehouse.Payments.Processors.Sybedor;

class PinPadInfo
{
    public String ModelName = "";
    public String SerialNumber = "";
    public String FirmwareVersion;
    public String TerminalID;
    public TerminalMenu Menu;
}
