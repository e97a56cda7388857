/*
 * Event data carrying a message and its ErrorSeverity; both values are set once in the constructor
 * and are read-only afterwards.
 */
using System;

namespace Warehouse.Business.Entities
{
    public class MessageEventArgs : EventArgs
    {
        private String _message;
        private ErrorSeverity _errorSeverity;
        public MessageEventArgs(string message, ErrorSeverity errorSeverity)
        {
            Message = message;
            ErrorSeverity = errorSeverity;
        }

        public String Message
        {
            get { return _message; }
            private set { _message = value; }
        }

        public ErrorSeverity ErrorSeverity
        {
            get { return _errorSeverity; }
            private set { _errorSeverity = value; }
        }
    }
}
