/*
 * Switches the app localization for the scope of a using block. The constructor saves the current
 * settings, forces the given localization and reinitializes the current thread's translation
 * culture. Dispose restores both saved settings and reinitializes again.
 */
using System;
using System.Threading;

namespace Warehouse.Business
{
	public class TranslationContext : IDisposable
	{
		readonly bool mContextChanged;

		readonly bool mvarUseSystemLocalization;
		readonly string mvarOldLocalization;

		public TranslationContext(string localization)
		{
			// With a blank localization nothing changes and mContextChanged stays false, so
			// Dispose does nothing.
			if (string.IsNullOrWhiteSpace(localization))
				return;

			mContextChanged = true;
			// Both settings are saved before they are overwritten, so Dispose can put them back.
			mvarUseSystemLocalization =
				BusinessDomain.AppConfiguration.UseSystemLocalization;
			mvarOldLocalization = BusinessDomain.AppConfiguration.Localization;

			BusinessDomain.AppConfiguration.UseSystemLocalization = false;
			BusinessDomain.AppConfiguration.Localization = localization;

			Translator.ResetCulture();
			// Only the calling thread is passed to InitThread, here and in Dispose.
			Translator.InitThread(Thread.CurrentThread);
		}

		public void Dispose()
		{
			if (!mContextChanged)
				return;

			BusinessDomain.AppConfiguration.UseSystemLocalization =
				mvarUseSystemLocalization;
			BusinessDomain.AppConfiguration.Localization = mvarOldLocalization;

			Translator.ResetCulture();
			Translator.InitThread(Thread.CurrentThread);
		}
	}
}
