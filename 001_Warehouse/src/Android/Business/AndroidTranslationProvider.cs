/*
 * Translates user-facing strings from gettext MO catalogs that are embedded as gzip-compressed
 * assembly resources. Init can switch the thread's culture and loads the catalog for it, and
 * GetString looks messages up in the parsed dictionary. When no catalog is loaded or no entry is
 * found, GetString returns the original message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using Android.App;
using Warehouse.Business.MOTranslator;
using Warehouse.Data;

namespace Android.Business
{
	public class AndroidTranslationProvider : ITranslationProvider
	{
		private MOParser parser;
		private string currentLocale;

		public string CurrentLocale
		{
			get
			{
				return this.currentLocale;
			}
		}

		/// <summary>
		/// A null culture leaves the thread culture and the previously loaded catalog in place.
		/// The full name is tried first, then the language alone. For example "pt-BR" tries
		/// "pt_br", then "pt".
		/// </summary>
		public void Init(string packageName, Thread thread, CultureInfo culture)
		{
			if (thread != null && culture != null && !object.Equals(thread.CurrentCulture, culture))
			{
				thread.CurrentCulture = culture;
				thread.CurrentUICulture = culture;
			}
			if (culture == null)
			{
				return;
			}
			if (this.TryLoadLocale(culture.Name.Replace('-', '_').ToLowerInvariant()))
			{
				return;
			}
			TryLoadLocale(culture.TwoLetterISOLanguageName);
		}

		private bool TryLoadLocale(string locale)
		{
			// Asking again for the locale already loaded skips decompressing and parsing a second
			// time.
			if (this.currentLocale == locale)
			{
				return true;
			}
			// The resource name is "temp", then the locale, then ".gz". For example, pt-BR first
			// tries "temppt_br.gz".
			using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("temp" + locale + ".gz"))
			{
				if (manifestResourceStream != null)
				{
					// The whole catalog is decompressed into memory in 100-byte reads before
					// MOParser sees it.
					List<byte> list = new List<byte>();
					using (GZipStream gzipStream = new GZipStream(manifestResourceStream, CompressionMode.Decompress))
					{
						byte[] array = new byte[100];
						int num;
						while ((num = gzipStream.Read(array, 0, array.Length)) != 0)
						{
							for (int i = 0; i < num; i++)
							{
								list.Add(array[i]);
							}
						}
						gzipStream.Close();
					}
					using (MemoryStream memoryStream = new MemoryStream(list.ToArray()))
					{
						this.parser = new MOParser(memoryStream);
					}
					this.currentLocale = locale;
					return true;
				}
			}
			// A failed lookup discards any catalog loaded before. If both the full name and the
			// language fail in Init, GetString returns every message untranslated.
			this.currentLocale = null;
			this.parser = null;
			return false;
		}

		public string GetString(string message, string context = null)
		{
			if (this.parser == null)
			{
				return message;
			}
			string result;
			if (context == null)
			{
				if (this.parser.Dictionary.TryGetValue(message, out result))
				{
					return result;
				}
			}
			else if (this.parser.Dictionary.TryGetValue(context + "|" + message, out result))
			{
				return result;
			}
			return message;
		}

		public string GetPluralString(string singleMsg, string pluralMsg, int number)
		{
			// The plural form and the number are ignored, so the result is always the singular
			// message or its translation.
			return this.GetString(singleMsg, null);
		}
	}
}
