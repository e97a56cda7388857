/*
 * Immutable event data carrying a single total for display, set once in the constructor.
 */
using System;

namespace Warehouse.Business;

public class DisplayTotalEventArgs : EventArgs
{

  private readonly double _total;

  public DisplayTotalEventArgs(double total)
  {
    _total = total;
  }

  public double Total => _total;
}
