/*
 * Event data for displaying one sale detail together with its operation and the full list of
 * details.
 */
using System;
using System.Collections.Generic;
using Warehouse.Business.Operations;

namespace Warehouse.Business;

public class DisplaySaleDetailEventArgs : EventArgs
{
  private readonly Operation                _operation;
  /// <summary>
  /// The readonly field fixes only the reference. AllDetails returns the caller's own list, so
  /// later changes to that list show through here.
  /// </summary>
  private readonly List<OperationDetail>    _allDetails;
  private readonly OperationDetail          _detail;

  public DisplaySaleDetailEventArgs(Operation operation, List<OperationDetail> allDetails, OperationDetail detail)
  {
    _operation = operation;
    _allDetails = allDetails;
    _detail = detail;
  }

  public Operation Operation => _operation;
  public List<OperationDetail> AllDetails => _allDetails;
  public OperationDetail Detail => _detail;

}
