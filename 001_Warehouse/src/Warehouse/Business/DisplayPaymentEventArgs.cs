/*
 * Immutable event data with a payment's total and the amount received, so handlers can show both.
 * Both values are set once in the constructor.
 */
using System;

namespace Warehouse.Business;

public class DisplayPaymentEventArgs : EventArgs
{
  private readonly double _total;
  private readonly double _totalReceived;

  public DisplayPaymentEventArgs(double total, double totalReceived)
  {
    _total = total;
    _totalReceived = totalReceived;
  }

  public double Total => _total;
  public double TotalReceived => _totalReceived;
}
