/*
 * Exception that carries an ErrorState describing a hardware fault. Each constructor assigns that
 * state, and Error exposes it.
 */
using System;

namespace Warehouse.Business.Devices;

public class HardwareErrorException : SystemException
{
  private readonly ErrorState _error;

  /// <summary>
  /// Builds an ErrorState from the text and severity, which defaults to Error, then chains to the
  /// ErrorState constructor.
  /// </summary>
  public HardwareErrorException(string error, HardwareErrorSeverity sev = HardwareErrorSeverity.Error, Exception innerException = null)
    : this(new ErrorState(error, sev), innerException)
  {
  }

  public HardwareErrorException(ErrorState error, Exception innerException = null) : base($"{error}", innerException)
  {
    _error = error;
  }

  /// <summary>
  /// The message is the command's text followed by the error, and no inner exception is kept.
  /// </summary>
  public HardwareErrorException(ErrorState error, object command) : base($"{command} {error}")
  {
    _error = error;
  }

  public HardwareErrorException(Exception exception) : base(exception.Message, exception)
  {
    // Wrapping another HardwareErrorException keeps its ErrorState. Any other exception gets a
    // generic "Exception" state at Error severity.
    _error = exception is HardwareErrorException ex ? ex._error : new ErrorState("Exception", HardwareErrorSeverity.Error);
  }

  public ErrorState Error => _error;
}
