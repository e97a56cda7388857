/*
 * Implements IFeedbackProvider with methods that do nothing, so tracking calls, errors, exceptions
 * and disposal are accepted and dropped without side effects.
 */
namespace Warehouse.Business
{
    public class DummyFeedbackProvider : IFeedbackProvider
    {
        #region Methods
        public void InitFirstTimeUse()
        {
        }

        public void TrackPageOpened(string pageName)
        {
        }

        public void TrackEvent(string category, string eventName)
        {
        }

        public void TrackError(string description, ErrorSeverity severity)
        {
        }

        public void TrackException(string description, ErrorSeverity severity)
        {
        }

        public void Dispose()
        {
        }
        #endregion Methods
    }
}
