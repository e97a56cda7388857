/*
 * Dumps the "main" profiler's report to the debug log from a background thread. Schedule sets the
 * poll interval, creates the profiler instance and starts the worker on first call; later calls
 * just wake it for an immediate report. The worker waits on an auto-reset event, then logs and
 * resets the report line by line. Stop raises the exit flag, wakes the worker and joins it.
 */
using System;
using System.Threading;
using Android.App;
using Warehouse;
using Warehouse.Data;

namespace LanviTia
{
    internal static class ProfileLogger
    {
        #region Constants and Definitions

        public const string INSTANCE_NAME = "main";
        #endregion

        #region Data Members

        static readonly AutoResetEvent logProfileResults = new AutoResetEvent(false);
        static Thread worker;
        static int poll;
        static bool exiting = false;
        #endregion

        #region Internal and private methods

        internal static void Schedule(int secondsPoll)
        {
            poll = secondsPoll;
            Data.Profiler.CreateInstance(INSTANCE_NAME);
            if (worker == null)
            {
                exiting = false;
                worker = new Thread(Worker)
                {
                    Name = "Profile logger worker"
                };
                worker.Start();
            }
            else
            {
                logProfileResults.Set();
            }
        }

        public static void Stop()
        {
            exiting = true;
            logProfileResults.Set();
            worker?.Join();
            // Cleared so a later Schedule starts a fresh worker.
            worker = null;
        }

        static void Worker()
        {
            while (!exiting)
            {
                // Returns after poll seconds (5 gives 5000 ms) or as soon as Set is called.
                logProfileResults.WaitOne(poll * 1000);
                var result = Data.Profiler.GetInstance(INSTANCE_NAME)?.ToStringAndReset();
                if (result != null)
                {
                    foreach (var line in result.Split("\n", StringSplitOptions.None))
                    {
                        Log.Debug("profile-report", line);
                    }
                }
            }
        }
        #endregion
    }
}
