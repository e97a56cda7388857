/*
 * Immutable event data carrying one progress update as a percentage, fixed at construction.
 */
using System;

namespace Warehouse.Business.Devices;

public class ProgressStepEventArgs : EventArgs
{

  private readonly double _percent;

  public ProgressStepEventArgs(double percent)
  {
    _percent = percent;
  }

  public double Percent => _percent;
}
