using System.Diagnostics;

namespace Warehouse
{
    /// <summary>
    /// Diagnostic output of the application, tagged like the platform log.
    /// </summary>
    public static class Log
    {
        public static void Debug(string tag, string message)
        {
            Trace.WriteLine(message, tag);
        }
    }
}
