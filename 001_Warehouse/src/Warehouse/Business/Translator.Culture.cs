/*
 * Picks the culture used for translation once and passes it to the translation provider for a
 * given thread. The provider's string lookups are then used to build localized label lists for
 * selectors such as months, report filters, sort order and dialog states. The InitThread overloads
 * funnel into the three-argument version, which sets the shared static culture only while it is
 * still null; later calls reuse it and only re-run the provider's Init for the new thread. When no
 * provider is set, every lookup falls back to the untranslated English text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Warehouse.Data;

namespace Warehouse.Business
{
	public static partial class Translator
	{
		public static void InitThread(Thread thread)
		{
			InitThread(BusinessDomain.AppConfiguration, thread);
		}

		public static void InitThread(ConfigurationHolderBase cfg, Thread thread)
		{
			InitThread(cfg.UseSystemLocalization, cfg.Localization, thread);
		}

		public static void InitThread(bool useSystemLocalization, string locale, Thread thread)
		{
			try
			{
				// Once a culture has been chosen, later threads get the same one even if the
				// configuration or environment has changed since.
				if (culture == null)
				{
					try
					{
						// With system localization, LC_ALL wins over LANG, and the process culture
						// is used only if both are blank.
						if (useSystemLocalization || string.IsNullOrWhiteSpace(locale))
						{
							var lcAll = Environment.GetEnvironmentVariable("LC_ALL");
							var lang = Environment.GetEnvironmentVariable("LANG");
							if (!string.IsNullOrWhiteSpace(lcAll))
							{
								ApplyCultureName(lcAll);
							}
							else if (!string.IsNullOrWhiteSpace(lang))
							{
								ApplyCultureName(lang);
							}
							else
							{
								InitSystemCulture();
							}
						}
						else
						{
							ApplyCultureName(locale);
						}
					}
					catch (ArgumentException)
					{
						InitSystemCulture();
					}
				}

				// Runs whether or not the culture was set on this call, so each thread passed in
				// gets the provider initialised for it.
				translationProvider?.Init("AndroidExs", thread, culture);
			}
			catch (NotSupportedException ex)
			{
				ErrorHandling.LogException(ex, severity: ErrorSeverity.Warning);
			}
			catch (ArgumentException ex)
			{
				ErrorHandling.LogException(ex, severity: ErrorSeverity.Warning);
			}
		}

		private static void InitSystemCulture()
		{
			// On Android the cached culture data is cleared first, so the culture read below
			// reflects current settings.
			if (PlatformHelper.Platform == PlatformTypes.Android)
			{
				Thread.CurrentThread.CurrentCulture.ClearCachedData();
			}

			//https://stackoverflow.com/questions/52334206/xamarin-make-currentculture-more-reliable
			var thr = new Thread(_ =>
			{
				culture = CultureInfo.CurrentCulture;
			});
			// The culture is read on a freshly started thread rather than the calling one, whose
			// culture may have been assigned. Join blocks until the field is set, so callers see
			// it on return.
			thr.Start();
			thr.Join();
		}

		private static void ApplyCultureName(string locale)
		{
			// A two-letter neutral name such as "de" is turned into a specific culture via
			// CreateSpecificCulture; any other name goes to the constructor, which throws on names
			// it cannot parse.
			culture = locale.Length == 2 ? CultureInfo.CreateSpecificCulture(locale) : new CultureInfo(locale);
		}

		public static string GetString(string message, string context = null)
		{
			// Returns the message itself when there is no provider or the provider returns null.
			return translationProvider?.GetString(message, context) ?? message;
		}

		public static string GetPluralString(string singleMsg, string pluralMsg, int number)
		{
			// Fallback uses singular only for exactly 1, so 0 and 5 both give pluralMsg.
			return translationProvider?.GetPluralString(singleMsg, pluralMsg, number) ?? (number == 1 ? singleMsg : pluralMsg);
		}

		public static ITranslationProvider GetHelper()
		{
			return translationProvider;
		}

		public static string GetQuarterName(this DateTime date)
		{
			// Maps months 1–3 to 0, 4–6 to 1, 7–9 to 2, 10–12 to 3; for example, May gives (5-1)/3
			// = 1 (Spring), and October gives 9/3 = 3, which reaches the default branch (Autumn).
			switch ((date.Month - 1) / 3)
			{
				case 0:
					return Translator.GetString("Winter", "quarter");
				case 1:
					return Translator.GetString("Spring", "quarter");
				case 2:
					return Translator.GetString("Summer", "quarter");
				default:
					return Translator.GetString("Autumn", "quarter");
			}
		}

		public static KeyValuePair<int, string>[] GetMonths()
		{
			return new[]
				{
					new KeyValuePair<int, string>(1, Translator.GetString("January")),
					new KeyValuePair<int, string>(2, Translator.GetString("February")),
					new KeyValuePair<int, string>(3, Translator.GetString("March")),
					new KeyValuePair<int, string>(4, Translator.GetString("April")),
					new KeyValuePair<int, string>(5, Translator.GetString("May")),
					new KeyValuePair<int, string>(6, Translator.GetString("June")),
					new KeyValuePair<int, string>(7, Translator.GetString("July")),
					new KeyValuePair<int, string>(8, Translator.GetString("August")),
					new KeyValuePair<int, string>(9, Translator.GetString("September")),
					new KeyValuePair<int, string>(10, Translator.GetString("October")),
					new KeyValuePair<int, string>(11, Translator.GetString("November")),
					new KeyValuePair<int, string>(12, Translator.GetString("December"))
				};
		}

		public static KeyValuePair<int, string>[] GetReportFilterCompareLogics()
		{
			return new[]
				{
					new KeyValuePair<int, string>((int)ReportFilterCompareLogicEnum.Contains, Translator.GetString("contains")),
					new KeyValuePair<int, string>((int)ReportFilterCompareLogicEnum.HigherThan, Translator.GetString("higher than")),
					new KeyValuePair<int, string>((int)ReportFilterCompareLogicEnum.DifferentAndNotEmpty, Translator.GetString("different (and not empty)")),
					new KeyValuePair<int, string>((int)ReportFilterCompareLogicEnum.NotEmpty, Translator.GetString("not empty"))
				};
		}

		public static KeyValuePair<int, string>[] GetReportFilterDateTimeCompareLogics()
		{
			return new[]
				{
					new KeyValuePair<int, string>((int)ReportFilterCompareLogicEnum.ExceptToday, Translator.GetString("except today")),
					new KeyValuePair<int, string>((int)ReportFilterCompareLogicEnum.TimeSpan, Translator.GetString("time span"))
				};
		}

		public static KeyValuePair<int, string>[] GetSortDirections()
		{
			return new[]
				{
					new KeyValuePair<int, string>((int)SortDirection.Ascending, Translator.GetString("Ascending (A-Z)")),
					new KeyValuePair<int, string>((int)SortDirection.Descending, Translator.GetString("Descending (Z-A)"))
				};
		}

		public static KeyValuePair<int, string>[] GetAskDialogStates()
		{
			// The key -1 is not taken from AskDialogState and labels the "(always)" choice.
			return new[]
				{
					new KeyValuePair<int, string>(-1, Translator.GetString("(always)")),
					new KeyValuePair<int, string>((int)AskDialogState.Visible, Translator.GetString("Yes")),
					new KeyValuePair<int, string>((int)AskDialogState.Hidden_ButShowNext, Translator.GetString("No"))
				};
		}

		public static KeyValuePair<int, string>[] GetBarcodeTypes()
		{
			// Barcode names are product names, so they are not passed through translation.
			return new[]
				{
					new KeyValuePair<int, string>((int)BarcodeType.Code128, "Code128"),
					new KeyValuePair<int, string>((int)BarcodeType.QR, "QR")
				};
		}

		public static KeyValuePair<int, string>[] GetPrintDetailsOrders()
		{
			return new[]
				{
					new KeyValuePair<int, string>(0, Translator.GetString("Only after print of QR", "order")),
					new KeyValuePair<int, string>(1, Translator.GetString("On QR scan", "order"))
				};
		}

		public static string GetBarcodeType(BarcodeType type)
		{
			switch (type)
			{

				case BarcodeType.Code128:
					return "Code128";
				case BarcodeType.DataMatrix:
					return "DataMatrix";
				case BarcodeType.QR:
					return "QR";
				default:
					// Throws for any value other than the three handled here.
					throw new ArgumentOutOfRangeException("type");
			}
		}
	}
}
