/*
 * Contract for startup pages: a display name, a class-name key, a launch intent and availability,
 * which defaults to true.
 */
using Android.Content;

namespace LanviTia.StartupPages
{
	public abstract class StartupPage
	{
		public abstract string Name { get; }

		public abstract string ClassName { get; }

		public abstract Intent GetLaunchIntent(Context context, bool direct);

		public virtual bool IsAvailable => true;
	}
}
