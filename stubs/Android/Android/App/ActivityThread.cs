// Stand-in for the Android host (Mono.Android): the app's main ("UI") thread, its activity back stack
// and the running services. The host drives the app through it: start the application, launch the
// launcher activity, press back, pick menu items, and wait until the UI thread is idle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App;

public static class ActivityThread
{
	static readonly object gate = new object ();
	static readonly BlockingCollection<Action> queue = new BlockingCollection<Action> ();
	static readonly List<Activity> stack = new List<Activity> ();
	static readonly List<Service> services = new List<Service> ();
	static readonly List<Intent> externalIntents = new List<Intent> ();
	static readonly ManualResetEventSlim idle = new ManualResetEventSlim (true);
	static Thread? thread;
	static int pending;

	/// <summary>The UI thread's managed thread id (0 before it started).</summary>
	public static int UiThreadId { get; private set; }

	public static bool IsUiThread => thread != null && Thread.CurrentThread == thread;

	/// <summary>The application object (the [Application] class, or a plain Application).</summary>
	public static Application? Application { get; private set; }

	/// <summary>The back stack, bottom first; the last one is the activity on screen.</summary>
	public static IReadOnlyList<Activity> Activities {
		get {
			lock (gate)
				return stack.ToArray ();
		}
	}

	/// <summary>The activity on screen (top of the back stack), or null when none is open.</summary>
	public static Activity? CurrentActivity {
		get {
			lock (gate)
				return stack.Count == 0 ? null : stack [stack.Count - 1];
		}
	}

	public static IReadOnlyList<Service> Services {
		get {
			lock (gate)
				return services.ToArray ();
		}
	}

	/// <summary>Intents no activity of the app answers (browser, file pickers, system settings): recorded, not shown.</summary>
	public static IReadOnlyList<Intent> ExternalIntents {
		get {
			lock (gate)
				return externalIntents.ToArray ();
		}
	}

	static (Activity caller, int requestCode, Intent intent)? documentRequest;

	/// <summary>The document picker (ACTION_OPEN_DOCUMENT / ACTION_CREATE_DOCUMENT) the app opened for a result and waits on, if any.</summary>
	public static Intent? DocumentRequest {
		get {
			lock (gate)
				return documentRequest?.intent;
		}
	}

	/// <summary>The picker's folder: "Download" in the data folder (FilesDir).</summary>
	public static string DocumentsFolder => System.IO.Directory.CreateDirectory (System.IO.Path.Combine (Application!.FilesDir.AbsolutePath, global::Android.OS.Environment.DirectoryDownloads)).FullName;

	/// <summary>
	/// Answers the open document picker as the user does, on the UI thread: the file NAME in
	/// DocumentsFolder (to open: it must exist; to create: it is made empty, NAME defaults to the
	/// suggested title), or nothing picked (null: Result.Canceled).
	/// </summary>
	public static void AnswerDocumentRequest (string? name, bool pick)
	{
		(Activity caller, int requestCode, Intent intent) request;
		lock (gate) {
			if (documentRequest == null)
				throw new InvalidOperationException ("no document picker is open");
			request = documentRequest.Value;
		}
		Intent? data = null;
		if (pick) {
			var create = request.intent.Action == Intent.ActionCreateDocument;
			name ??= create ? request.intent.GetStringExtra (Intent.ExtraTitle) : null;
			if (string.IsNullOrEmpty (name))
				throw new InvalidOperationException ("name the file to pick");
			var path = System.IO.Path.Combine (DocumentsFolder, System.IO.Path.GetFileName (name));
			if (create)
				System.IO.File.Create (path).Dispose ();
			else if (!System.IO.File.Exists (path))
				throw new InvalidOperationException ($"no file {name} in {DocumentsFolder}");
			data = new Intent ().SetData (global::Android.Net.Uri.FromFile (new Java.IO.File (path)));
		}
		lock (gate)
			documentRequest = null;
		Post (() => request.caller.DeliverResult (request.requestCode, pick ? Result.Ok : Result.Canceled, data));
	}

	/// <summary>
	/// Called with an exception that escaped a UI-thread action. Set Handled to keep the app
	/// running; otherwise, as on Android, the app dies (the message goes to stderr, exit code 1).
	/// </summary>
	public static event EventHandler<UiExceptionEventArgs>? UnhandledException;

	/// <summary>Raised (on the UI thread) when the last activity is finished: the app has no screen left.</summary>
	public static event EventHandler? LastActivityFinished;

	static bool installed;

	/// <summary>Plugs the UI host into Context: starting activities and services, and the UI system services.</summary>
	public static void Install ()
	{
		lock (gate) {
			if (installed)
				return;
			installed = true;
		}
		Context.StartActivityHook = (context, intent, options) => StartActivity (context, intent, -1);
		Context.StartServiceHook = StartService;
		Context.RegisterSystemService (Context.LayoutInflaterService, LayoutInflater.From);
		Context.RegisterSystemService (Context.WindowService, context => (context as Activity)?.WindowManager as Java.Lang.Object ?? WindowManagerImpl.Default);
		Context.RegisterSystemService (Context.NotificationService, context => NotificationManager.Instance);
		Context.RegisterSystemService (Context.InputMethodService, context => Android.Views.InputMethods.InputMethodManager.Instance);
	}

	/// <summary>Starts the UI thread (once); later calls do nothing.</summary>
	public static void Start ()
	{
		Install ();
		lock (gate) {
			if (thread != null)
				return;
			thread = new Thread (Loop) { Name = "main", IsBackground = true };
			thread.SetApartmentState (ApartmentState.STA);
			thread.Start ();
			UiThreadId = thread.ManagedThreadId;
		}
	}

	/// <summary>Queues the action on the UI thread (runs later, in order).</summary>
	public static void Post (Action action)
	{
		Start ();
		lock (gate) {
			pending++;
			idle.Reset ();
		}
		queue.Add (action);
	}

	/// <summary>Runs the action on the UI thread and waits for it (runs at once when called on it); its exception is rethrown here.</summary>
	public static void Send (Action action)
	{
		if (IsUiThread) {
			action ();
			return;
		}
		Exception? error = null;
		using var done = new ManualResetEventSlim ();
		Post (() => {
			try {
				action ();
			} catch (Exception e) {
				error = e;
			} finally {
				done.Set ();
			}
		});
		done.Wait ();
		if (error != null)
			throw new TargetInvocationException (error.Message, error);
	}

	/// <summary>Waits until the UI thread has nothing queued or running; false on timeout.</summary>
	public static bool WaitIdle (int timeoutMillis = Timeout.Infinite)
	{
		return idle.Wait (timeoutMillis);
	}

	static void Loop ()
	{
		SynchronizationContext.SetSynchronizationContext (new UiSynchronizationContext ());
		foreach (var action in queue.GetConsumingEnumerable ()) {
			try {
				action ();
			} catch (Exception e) {
				Crash (e);
			} finally {
				lock (gate) {
					if (--pending == 0)
						idle.Set ();
				}
			}
		}
	}

	static void Crash (Exception e)
	{
		if (e is TargetInvocationException { InnerException: { } inner })
			e = inner;
		var args = new UiExceptionEventArgs (e);
		UnhandledException?.Invoke (null, args);
		if (args.Handled || Android.Runtime.AndroidEnvironment.Raise (e))
			return;
		Console.Error.WriteLine ("FATAL EXCEPTION: main");
		Console.Error.WriteLine (e);
		System.Environment.Exit (1);
	}

	/// <summary>Makes the application object of the type (the [Application] class) and calls its OnCreate on the UI thread.</summary>
	public static Application CreateApplication (Type? applicationType = null)
	{
		Application? app = null;
		Send (() => {
			app = applicationType == null ? new Application () : (Application) Activator.CreateInstance (applicationType, nonPublic: true)!;
			Application = app;
			Context.HostApplication = app;
			app.OnCreate ();
		});
		return app!;
	}

	/// <summary>The class marked [Activity (MainLauncher = true)] in the assembly.</summary>
	public static Type? FindLauncherActivity (Assembly assembly)
	{
		return LoadableTypes (assembly).FirstOrDefault (t => typeof (Activity).IsAssignableFrom (t)
			&& t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
	}

	/// <summary>The class marked [Application] in the assembly, if any.</summary>
	public static Type? FindApplicationClass (Assembly assembly)
	{
		return LoadableTypes (assembly).FirstOrDefault (t => typeof (Application).IsAssignableFrom (t)
			&& t.GetCustomAttribute<ApplicationAttribute> () != null);
	}

	/// <summary>Starts the activity as the launcher does (a new task, action MAIN).</summary>
	public static void Launch (Type activityType)
	{
		var intent = new Intent (Application, activityType);
		intent.SetAction (Intent.ActionMain);
		intent.AddFlags (ActivityFlags.NewTask);
		StartActivity (Application, intent, -1);
	}

	/// <summary>
	/// Starts the activity the intent names, after the current UI-thread work (as Android does).
	/// With requestCode &gt;= 0 the caller activity gets OnActivityResult when it finishes. An
	/// intent that no activity of the app answers is recorded in ExternalIntents and, when a result
	/// was asked for, answered with Result.Canceled (nothing was picked).
	/// </summary>
	public static void StartActivity (Context? from, Intent intent, int requestCode)
	{
		var caller = from as Activity;
		Post (() => LaunchNow (caller, intent, requestCode));
	}

	static void LaunchNow (Activity? caller, Intent intent, int requestCode)
	{
		var type = ResolveActivity (intent);
		if (type == null) {
			lock (gate)
				externalIntents.Add (intent);
			if ((intent.Action == Intent.ActionOpenDocument || intent.Action == Intent.ActionCreateDocument) && caller != null && requestCode >= 0) {
				lock (gate)
					documentRequest = (caller, requestCode, intent);
				return;
			}
			if (caller != null && requestCode >= 0 && !caller.IsFinishing)
				caller.DeliverResult (requestCode, Result.Canceled, null);
			return;
		}
		var flags = intent.Flags;
		var previous = CurrentActivity;
		if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0) {
			foreach (var a in Activities.Reverse ())
				Destroy (a, resumeNext: false);
			previous = null;
		} else if ((flags & ActivityFlags.ClearTop) != 0) {
			var existing = Activities.LastOrDefault (a => a.GetType () == type);
			if (existing != null) {
				foreach (var a in Activities.Reverse ().TakeWhile (a => a != existing))
					Destroy (a, resumeNext: false);
				if ((flags & ActivityFlags.SingleTop) != 0) {
					existing.PerformRestart ();
					existing.OnNewIntent (intent);
					existing.PerformResume (restart: false);
					return;
				}
				Destroy (existing, resumeNext: false);
				previous = CurrentActivity;
			}
		} else if ((flags & ActivityFlags.SingleTop) != 0 && previous != null && previous.GetType () == type) {
			previous.PerformPause ();
			previous.OnNewIntent (intent);
			previous.PerformResume (restart: false);
			return;
		}

		var activity = (Activity) Activator.CreateInstance (type, nonPublic: true)!;
		activity.Attach (Application, intent, requestCode >= 0 ? caller : null, requestCode);
		previous?.PerformPause ();
		lock (gate)
			stack.Add (activity);
		activity.PerformCreate (null);
		if (activity.IsFinishing) {
			Destroy (activity, resumeNext: false);
			if (previous != null && CurrentActivity == previous)
				previous.PerformResume (restart: true);
			else if (previous != null && !previous.IsFinishing)
				previous.PerformStop ();
			return;
		}
		activity.PerformStart ();
		activity.PerformResume (restart: false);
		if (previous != null) {
			previous.PerformStop ();
			if (previous.NoHistory)
				Destroy (previous, resumeNext: false);
		}
	}

	/// <summary>The managed activity class an intent names: its ComponentType, else its component class name; null for an implicit intent.</summary>
	public static Type? ResolveActivity (Intent intent)
	{
		var type = intent.ComponentType;
		if (type == null && intent.Component?.ClassName is string name)
			type = FindType (name);
		if (type == null && intent.Action == Intent.ActionMain && intent.Component == null)
			type = AppDomain.CurrentDomain.GetAssemblies ().Select (FindLauncherActivity).FirstOrDefault (t => t != null);
		return type != null && typeof (Activity).IsAssignableFrom (type) ? type : null;
	}

	internal static Type? FindType (string name)
	{
		foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
			var t = assembly.GetType (name, throwOnError: false);
			if (t != null)
				return t;
		}
		var simple = name.Substring (name.LastIndexOf ('.') + 1);
		return AppDomain.CurrentDomain.GetAssemblies ().SelectMany (LoadableTypes)
			.FirstOrDefault (t => t.Name == simple && (typeof (Activity).IsAssignableFrom (t) || typeof (Service).IsAssignableFrom (t)));
	}

	static IEnumerable<Type> LoadableTypes (Assembly assembly)
	{
		try {
			return assembly.GetTypes ();
		} catch (ReflectionTypeLoadException e) {
			return e.Types.Where (t => t != null)!;
		}
	}

	/// <summary>Finishes the activity (on the UI thread, after the current work): it leaves the stack and its caller gets the result.</summary>
	internal static void Finish (Activity activity)
	{
		Post (() => Destroy (activity, resumeNext: true));
	}

	static void Destroy (Activity activity, bool resumeNext)
	{
		bool wasTop;
		lock (gate) {
			if (!stack.Contains (activity))
				return;
			wasTop = stack [stack.Count - 1] == activity;
		}
		activity.MarkFinishing ();
		activity.PerformPause ();
		lock (gate)
			stack.Remove (activity);
		var next = CurrentActivity;
		if (wasTop && resumeNext && next != null)
			next.PerformRestart ();
		if (activity.Caller is { } caller && activity.RequestCode >= 0 && Activities.Contains (caller))
			caller.DeliverResult (activity.RequestCode, activity.ResultCode, activity.ResultData);
		if (wasTop && resumeNext && next != null)
			next.PerformResume (restart: false);
		activity.PerformStop ();
		activity.PerformDestroy ();
		if (next == null && resumeNext)
			LastActivityFinished?.Invoke (null, EventArgs.Empty);
	}

	/// <summary>The back key: an open dialog is cancelled first, else the activity on screen gets OnBackPressed.</summary>
	public static void PressBack ()
	{
		Post (() => {
			var dialog = Dialog.OpenDialogs.LastOrDefault ();
			if (dialog != null) {
				if (dialog.Cancelable)
					dialog.Cancel ();
				return;
			}
			CurrentActivity?.OnBackPressed ();
		});
	}

	/// <summary>Picks an item of the on-screen activity's options menu (as a tap on it).</summary>
	public static void SelectMenuItem (IMenuItem item)
	{
		Post (() => {
			// An item with an action view (a search box) opens it in the action bar when the activity does not handle the tap.
			if (CurrentActivity?.PerformOptionsItemSelected (item) != true && item.ActionView != null)
				item.ExpandActionView ();
		});
	}

	/// <summary>
	/// Picks the menu item with the id in the on-screen activity's options menu; the id
	/// Android.Resource.Id.Home is the action bar's home/up button. False when no such item is shown.
	/// </summary>
	public static bool SelectMenuItem (int itemId)
	{
		var activity = CurrentActivity;
		var item = activity?.OptionsMenu?.FindItem (itemId);
		if (item == null && activity != null && itemId == global::Android.Resource.Id.Home)
			item = new OptionsMenu (activity).Add (0, itemId, 0, "Home");
		if (item == null)
			return false;
		SelectMenuItem (item);
		return true;
	}

	/// <summary>Starts (or sends a new command to) the service the intent names, on the UI thread.</summary>
	public static ComponentName? StartService (Context? from, Intent intent)
	{
		var type = intent.ComponentType ?? (intent.Component?.ClassName is string n ? FindType (n) : null);
		if (type == null || !typeof (Service).IsAssignableFrom (type)) {
			lock (gate)
				externalIntents.Add (intent);
			return null;
		}
		Post (() => {
			Service? service;
			lock (gate)
				service = services.FirstOrDefault (s => s.GetType () == type);
			if (service == null) {
				service = (Service) Activator.CreateInstance (type, nonPublic: true)!;
				service.Attach (Application);
				lock (gate)
					services.Add (service);
				service.OnCreate ();
			}
			service.PerformStartCommand (intent);
		});
		return intent.Component;
	}

	internal static void StopService (Service service)
	{
		Post (() => {
			bool removed;
			lock (gate)
				removed = services.Remove (service);
			if (removed)
				service.OnDestroy ();
		});
	}

	sealed class UiSynchronizationContext : SynchronizationContext
	{
		public override void Post (SendOrPostCallback d, object? state) => ActivityThread.Post (() => d (state));

		public override void Send (SendOrPostCallback d, object? state) => ActivityThread.Send (() => d (state));

		public override SynchronizationContext CreateCopy () => this;
	}
}

/// <summary>An exception that escaped an action on the UI thread.</summary>
public sealed class UiExceptionEventArgs : EventArgs
{
	public UiExceptionEventArgs (Exception exception)
	{
		Exception = exception;
	}

	public Exception Exception { get; }

	public bool Handled { get; set; }
}
