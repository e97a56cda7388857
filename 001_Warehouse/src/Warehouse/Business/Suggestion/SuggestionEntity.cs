/*
 * Holds what one suggestion shows and does: icon, title, key/value rows, long value and
 * visibility, plus callbacks and the event args passed on when it is chosen. The Icon, Title,
 * LongValue, Visible and Tag setters raise PropertyChanged only on an actual change. Any change to
 * the Values list raises it for "Values", so a bound view can refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Mono.Addins;
using Warehouse.Business.Exchange;
using Warehouse.Data.DataBinding;

namespace Warehouse.Business.Suggestion
{
	public class SuggestionEntity : INotifyPropertyChanged
	{
		/// <summary>
		/// The list is created once and exposed without a setter, so this ListChanged subscription
		/// stays attached and callers add rows instead of replacing the list.
		/// </summary>
		public SuggestionEntity()
		{
			mvarValues = new BindList<KeyValuePair<string,string>>();
			Values.ListChanged += delegate { OnPropertyChanged("Values"); };
		}

		SuggestionEntityIcon mIcon;
		public SuggestionEntityIcon Icon
		{
			get { return mIcon; }
			set
			{
				if (value == mIcon)
					return;

				mIcon = value;
				OnPropertyChanged("Icon");
			}
		}
		
		public Func<object> GetCustomIconObject { get; set; }

		string mTitle;
		public string Title
		{
			get { return mTitle; }
			set
			{
				if (value == mTitle)
					return;

				mTitle = value;
				OnPropertyChanged("Title");
			}
		}

		private readonly BindList<KeyValuePair<string, string>> mvarValues;
		public BindList<KeyValuePair<string,string>> Values
		{
			get { return mvarValues; }
		}

		string mvarLongValue;
		public string LongValue
		{
			get { return mvarLongValue; }
			set
			{
				if (value == mvarLongValue)
					return;

				mvarLongValue = value;
				OnPropertyChanged("LongValue");
			}
		}

		bool mvarVisible = true;
		public bool Visible
		{
			get { return mvarVisible; }
			set
			{
				if (value == mvarVisible)
					return;

				mvarVisible = value;
				OnPropertyChanged("Visible");
			}
		}

		object mTag;
		public object Tag
		{
			get { return mTag; }
			set
			{
				// object.Equals treats two distinct but equal objects as unchanged, and skips
				// null-to-null.
				if (object.Equals(value, mTag))
					return;

				mTag = value;
				OnPropertyChanged("Tag");
			}
		}

		/// <summary>
		/// The partner always-browse provider uses this callback for side effects and returns true.
		/// </summary>
		public Func<
			SuggestionEntity,
			bool
		> BeforeSuggested { get; set; }

		public Func<ImportSettings> OnAutoImport { get; set; }

		EntitySuggestedEventArgs mvarOnSuggestedArgs;
		/// <summary>
		/// This is a plain property: reassigning it raises no PropertyChanged. The item-by-name
		/// provider sets it only after filling Values.
		/// </summary>
		public EntitySuggestedEventArgs OnSuggestedArgs
		{
			get { return mvarOnSuggestedArgs; }
			set { mvarOnSuggestedArgs = value; }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The setters pass the name explicitly; CallerMemberName supplies it only when the
		/// argument is omitted.
		/// </summary>
		protected virtual void OnPropertyChanged(
			[CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(
				this, new PropertyChangedEventArgs(propertyName)
			);
		}
	}
}
