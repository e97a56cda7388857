/*
 * Immutable event data for the start of a progress run. It holds the message to show and whether a
 * pause was requested.
 */
using System;

namespace Warehouse.Business.Devices;

public class ProgressStartEventArgs : EventArgs
{

  private readonly string _message;
  private readonly bool _pauseRequested;

  public ProgressStartEventArgs(string message, bool pauseRequested)
  {
    _message = message;
    _pauseRequested = pauseRequested;
  }

  public string Message => _message;
  public bool PauseRequested => _pauseRequested;
}
