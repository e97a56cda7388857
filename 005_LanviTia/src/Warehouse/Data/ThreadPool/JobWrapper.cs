using System;
using System.Threading;

namespace Warehouse.Data.ThreadPool
{
    /// <summary>
    /// A job for CustomThreadPool: a callback with its state, which raises Finished once when it has run,
    /// failed or been aborted.
    /// </summary>
    internal class JobWrapper
    {
        private readonly WaitCallback job;
        private readonly object state;
        private readonly ManualResetEvent finishedEvent = new ManualResetEvent(false);
        private volatile bool isFinished;

        public event EventHandler<WorkFinishedEventArgs> Finished;

        public JobWrapper(WaitCallback job, object state)
        {
            this.job = job;
            this.state = state;
        }

        public bool IsFinished
        {
            get { return isFinished; }
        }

        /// <summary>
        /// The worker thread running the job, null while it is queued.
        /// </summary>
        internal Thread Thread { get; set; }

        public void WaitFinished()
        {
            finishedEvent.WaitOne();
        }

        internal void Execute()
        {
            Exception error = null;
            try
            {
                job(state);
            }
            catch (ThreadAbortException ex)
            {
                error = ex;
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                error = ex;
            }

            SetFinished(error);
        }

        internal void SetFinished(Exception error)
        {
            if (isFinished)
                return;

            isFinished = true;
            Thread = null;
            finishedEvent.Set();
            Finished?.Invoke(this, new WorkFinishedEventArgs(error));
        }
    }
}
