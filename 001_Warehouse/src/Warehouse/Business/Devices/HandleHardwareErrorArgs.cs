/*
 * Event data for reporting a hardware fault with its message and button choices. Response is
 * settable, so a handler can write its answer back into the same object.
 */
using System;
using System.Collections.Generic;

namespace Warehouse.Business.Devices;

public class HandleHardwareErrorArgs : EventArgs
{
  public HardwareErrorException  Exception { get; set; }
  public string                  Message   { get; set; }
  public MessageButtons          Buttons   { get; set; }
  /// <summary>
  /// Starts as an empty dictionary, so it is not null unless a caller assigns null.
  /// </summary>
  public Dictionary<MessageButtons, string> ButtonLabels { get; set; } = new();
  public HardwareErrorResponse   Response  { get; set; }
}
