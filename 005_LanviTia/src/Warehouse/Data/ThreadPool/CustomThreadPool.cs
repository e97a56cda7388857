using System;
using System.Collections.Generic;
using System.Threading;

namespace Warehouse.Data.ThreadPool
{
    /// <summary>
    /// A small named thread pool of its own: queued jobs are run by worker threads, at least MinWorkers of which
    /// stay alive; a worker above that minimum ends after MaxWorkerSleepTime ms without work.
    /// </summary>
    internal class CustomThreadPool : IDisposable
    {
        private const int MaxWorkers = 16;

        private readonly string name;
        private readonly bool isBackground;
        private readonly Queue<JobWrapper> jobs = new Queue<JobWrapper>();
        private readonly List<Thread> workers = new List<Thread>();
        private readonly object sync = new object();
        private int idleWorkers;
        private bool disposed;

        public CustomThreadPool(string name, bool isBackground)
        {
            this.name = name;
            this.isBackground = isBackground;
            MinWorkers = 1;
            MaxWorkerSleepTime = 60000;
        }

        public int MinWorkers { get; set; }

        /// <summary>
        /// Milliseconds an idle worker above MinWorkers waits for a job before it ends.
        /// </summary>
        public int MaxWorkerSleepTime { get; set; }

        public void EnqueueJob(JobWrapper job)
        {
            lock (sync)
            {
                if (disposed)
                    throw new ApplicationException("The thread pool " + name + " is disposed.");

                jobs.Enqueue(job);
                if (idleWorkers == 0 && workers.Count < MaxWorkers)
                    StartWorker();
                else
                    Monitor.Pulse(sync);
            }
        }

        /// <summary>
        /// Removes a queued job, or aborts the worker thread that is running it.
        /// </summary>
        public void AbortJob(JobWrapper job)
        {
            Thread thread;
            lock (sync)
            {
                if (job.IsFinished)
                    return;

                thread = job.Thread;
                if (thread == null)
                {
                    List<JobWrapper> rest = new List<JobWrapper>(jobs);
                    if (rest.Remove(job))
                    {
                        jobs.Clear();
                        foreach (JobWrapper j in rest)
                            jobs.Enqueue(j);
                    }
                }
            }

            if (thread == null)
                job.SetFinished(null);
            else
                thread.Abort();
        }

        private void StartWorker()
        {
            Thread worker = new Thread(Work) { Name = name, IsBackground = isBackground };
            workers.Add(worker);
            worker.Start();
        }

        private void Work()
        {
            while (true)
            {
                JobWrapper job;
                lock (sync)
                {
                    while (jobs.Count == 0 && !disposed)
                    {
                        idleWorkers++;
                        bool signalled = Monitor.Wait(sync, MaxWorkerSleepTime);
                        idleWorkers--;
                        if (!signalled && jobs.Count == 0 && workers.Count > MinWorkers)
                        {
                            workers.Remove(Thread.CurrentThread);
                            return;
                        }
                    }

                    if (disposed)
                    {
                        workers.Remove(Thread.CurrentThread);
                        return;
                    }

                    job = jobs.Dequeue();
                    job.Thread = Thread.CurrentThread;
                }

                job.Execute();
            }
        }

        /// <summary>
        /// Stops the workers once they finish their current job; queued jobs are dropped.
        /// </summary>
        public void Dispose()
        {
            List<JobWrapper> dropped;
            lock (sync)
            {
                if (disposed)
                    return;

                disposed = true;
                dropped = new List<JobWrapper>(jobs);
                jobs.Clear();
                Monitor.PulseAll(sync);
            }

            foreach (JobWrapper job in dropped)
                job.SetFinished(null);
        }
    }
}
