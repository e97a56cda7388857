using System;

namespace Warehouse.Business
{
    /// <summary>
    /// Receives usage events and errors for the product's feedback service.
    /// </summary>
    public interface IFeedbackProvider : IDisposable
    {
        void InitFirstTimeUse();

        void TrackPageOpened(string pageName);

        void TrackEvent(string category, string eventName);

        void TrackError(string description, ErrorSeverity severity);

        void TrackException(string description, ErrorSeverity severity);
    }
}
