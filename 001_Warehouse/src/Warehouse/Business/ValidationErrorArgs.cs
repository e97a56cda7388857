/*
 * Carries the details of a single validation failure: a message, a severity, a numeric code, an
 * optional StateHolder and an optional object that conflicts as a duplicate. The constructor fixes
 * these values and they cannot change afterwards. Two delegate properties can be attached later,
 * so that the code handling the error can set up its message and decide how to process a response.
 */
namespace Warehouse.Business
{
    using System;

    public class ValidationErrorArgs
    {
        private readonly string _message;
        private readonly ErrorSeverity _severity;
        private readonly int _code;

        private readonly StateHolder _state;
        private readonly object _duplicateEntity;

        /// <summary>
        /// Both callbacks start as null and are set only through their properties. Callers need to
        /// check for null before invoking them.
        /// </summary>
        private Action<ValidationErrorArgs, object> _setupMessageError;
        private Func<ValidationErrorArgs, int, bool> _processErrorResponse;

        /// <summary>
        /// state and duplicateEntity are optional and default to null, so most errors carry only a
        /// message, a severity and a code.
        /// </summary>
        public ValidationErrorArgs( string message, ErrorSeverity severity, int code, StateHolder state = null, object duplicateEntity = null )
        {
            _message = message;
            _severity = severity;
            _code = code;

            _state = state;
            _duplicateEntity = duplicateEntity;
        }

        public string Message
        {
            get { return _message; }
        }

        public ErrorSeverity Severity
        {
            get { return _severity; }
        }

        public int Code
        {
            get { return _code; }
        }

        public StateHolder State
        {
            get { return _state; }
        }

        public object DuplicateEntity
        {
            get { return _duplicateEntity; }
        }

        public Action<ValidationErrorArgs, object> SetupMessageError
        {
            get { return _setupMessageError; }
            set { _setupMessageError = value; }
        }

        public Func<ValidationErrorArgs, int, bool> ProcessErrorResponse
        {
            get { return _processErrorResponse; }
            set { _processErrorResponse = value; }
        }
    }
}
