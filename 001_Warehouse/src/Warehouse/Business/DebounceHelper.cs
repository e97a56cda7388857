using System;
using System.Timers;
using Warehouse.Data;

namespace Warehouse.Business
{
	/// <summary>
	/// Delays an action until signals have stopped arriving for the wait period.
	/// </summary>
	public class DebounceHelper : IDisposable
	{
		private readonly System.Timers.Timer timer;
		/// <summary>
		/// Action to execute
		/// </summary>
		protected Action action;

		private bool running;
		private bool repeat;

		private double? nextWait;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="action">Action to carry out once debounce time completed</param>
		/// <param name="wait">Wait period</param>
		public DebounceHelper(Action action, double wait = 500)
		{
			this.action = action;
			// AutoReset is false so each Signal yields at most one elapse; with the default wait
			// of 500 the action runs 500 ms after the last signal.
			timer = new System.Timers.Timer() { AutoReset = false, Interval = wait };
			timer.Elapsed += Timer_Elapsed;
		}

		/// <summary>
		/// True while the debouncer is waiting to execute
		/// </summary>
		public bool IsRunning
		{
			get { return running; }
		}

		/// <summary>
		/// Gets or sets the wait period.
		/// </summary>
		/// <value>The wait.</value>
		public double Wait
		{
			get => timer.Interval;
			set
			{
				if (timer.Interval.IsEqualTo(value))
				{
					return;
				}

				lock (timer)
				{
					// Keeps a pending countdown alive across the interval change; an idle timer
					// stays idle.
					var running = timer.Enabled;
					timer.Enabled = false;
					timer.Interval = value;
					timer.Enabled = running;
					this.running = running;
				}
			}
		}

		/// <summary>
		/// Resets the debouncer
		/// </summary>
		public void Stop()
		{
			running = false;
			lock (timer)
			{
				timer.Enabled = false;
			}
		}

		/// <summary>
		/// Starts/resets the debouncer
		/// </summary>
		public void Signal()
		{
			lock (timer)
			{
				timer.Enabled = false;
				// A value from SetNextWait applies to this signal only and then becomes the
				// interval for later signals as well, since it is never restored.
				if (nextWait.HasValue)
				{
					timer.Interval = nextWait.Value;
					nextWait = null;
				}
				running = true;
				timer.Enabled = true;
			}
			// Set outside the lock so that a Signal made from inside the action, during
			// Timer_Elapsed, keeps running true.
			repeat = true;
		}

		/// <summary>
		/// Set next wait to be different to current wait
		/// </summary>

		public void SetNextWait(double? wait)
		{
			this.nextWait = wait;
		}

		/// <summary>
		/// Executes the debouncer if it has been running
		/// </summary>
		public void ExecuteIfDebouncing()
		{
			lock (timer)
			{
				if (!running)
				{
					return;
				}

				timer.Enabled = false;
				// The action runs while the lock is held, so Signal, Stop and Wait block on other
				// threads until it returns.
				action();
				running = false;
			}
		}

		/// <summary>
		/// Executes the debouncer immediately
		/// </summary>
		public void ExecuteNow()
		{
			lock (timer)
			{
				if (!running)
				{
					action();
					return;
				}

				timer.Enabled = false;
				action();
				running = false;
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			running = false;
			lock (timer)
			{
				timer.Dispose();
			}
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Drops an elapse that was already queued when Stop or Dispose cleared running.
			if (!running)
			{
				return;
			}

			repeat = false;
			action();
			if (!repeat)
			{
				running = false;
			}
		}
	}
}
