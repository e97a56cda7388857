/*
 * Builds a navigation list from an array of entries of three kinds: labelled icons, non-clickable
 * group headings and radio items. The adapter only routes each position to its entry, which
 * inflates its own view. With it goes a flag saying whether the caller's isItemChecked callback
 * reports that position as checked. Group rows report as disabled, so they cannot be selected.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Interop;

namespace LanviTia.Adapters
{
    internal class NavigationAdapter : ArrayAdapter
    {
        public NavigationAdapter.Action[] Actions =>
            this.actions;
        public NavigationAdapter(
          Context context,
          NavigationAdapter.Action[] actions,
          Func<int, bool> isItemChecked
        )
          : base(context, Resource.Layout.list_row, (System.Collections.IList)actions)
        {
            this.actions = actions;
            this.isItemChecked = isItemChecked;
            this.inflater = LayoutInflater.From(context);
        }

        /// <summary>
        /// convertView is ignored, so each call inflates a new row, and a Radio entry keeps a
        /// reference to the view made by its latest call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) =>
            this.actions[position].GetView(this.inflater, this.isItemChecked(position));

        public override bool IsEnabled(int position) => !(this.actions[position] is NavigationAdapter.Group);

        private readonly NavigationAdapter.Action[] actions;
        private readonly Func<int, bool> isItemChecked;
        private readonly LayoutInflater inflater;

        /// <summary>
        /// Base for entries: holds the text and lets each kind build its own row.
        /// </summary>
        internal abstract class Action
        {
            protected readonly string text;

            public abstract View GetView(LayoutInflater inflater, bool itemChecked);

            protected Action(string text)
                => this.text = text;
        }

        internal class Label : NavigationAdapter.Action
        {
            private readonly int imageResourceId;
            private readonly string id;

            public int ImageResourceId =>
                this.imageResourceId;
            public string Id => this.id;

            public Label(int imageResourceId, string text, string id = null)
                : base(text)
            { this.imageResourceId = imageResourceId; this.id = id; }

            /// <summary>
            /// A checked label gets the selected background, with the pressed colour on both its
            /// text and its icon tint. An unchecked one is only darkened through MakeDark.
            /// </summary>
            public override View GetView(LayoutInflater inflater, bool itemChecked)
            {
                View view = inflater.Inflate(Resource.Layout.list_row, (ViewGroup)null);
                ImageView viewById1 = view.FindViewById<ImageView>(Resource.Id.icon);
                viewById1.Visibility = ViewStates.Visible;
                viewById1.SetImageResource(this.imageResourceId);
                TextView viewById2 = view.FindViewById<TextView>(Resource.Id.label);
                viewById2.Text = this.text;
                if (itemChecked)
                {
                    view.SetBackgroundColor(ComponentHelper.GetColorFromAttribute(inflater.Context, Resource.Attribute.selectedItemBackGroundColor));
                    viewById2.SetTextColor(ComponentHelper.GetColorFromResource(inflater.Context, Resource.Color.list_tab_text_color_pressed));
                    viewById1.SetColorFilter(ComponentHelper.GetColorFromResource(inflater.Context, Resource.Color.list_tab_text_color_pressed), PorterDuff.Mode.SrcAtop);
                }
                else
                    ComponentHelper.MakeDark(viewById1, inflater.Context);
                return view;
            }
        }

        internal class Group : NavigationAdapter.Action
        {
            public Group(string text)
                : base(text)
            {
            }

            /// <summary>
            /// Headings use a different row layout and show only text; itemChecked is not used.
            /// </summary>
            public override View GetView(LayoutInflater inflater, bool itemChecked)
            {
                View view = inflater.Inflate(Resource.Layout.document_list_row, (ViewGroup)null);
                ((TextView)view.FindViewById<TextView>(Resource.Id.label)).Text
                  = this.text;
                return view;
            }
        }

        internal class Radio : NavigationAdapter.Action
        {
            private int id;
            /// <summary>
            /// Holds the view from the most recent GetView call. It is null until that call, so
            /// Checked reads false and ignores writes before the row is first built.
            /// </summary>
            private CheckedTextView textView;

            public bool Checked
            {
                get => this.textView != null && this.textView.Checked;
                set
                {
                    if (this.textView == null)
                        return;
                    this.textView.Checked = value;
                }
            }

            public int Id
            {
                get => id;
                set => this.id = value;
            }

            public Radio(string text, int id = 0)
                : base(text)
            {
                this.id = id;
            }

            /// <summary>
            /// Replaces the stored text view each time, so Checked afterwards reflects only the
            /// newest row. itemChecked is not applied here.
            /// </summary>
            public override View GetView(LayoutInflater inflater, bool itemChecked)
            {
                View view = inflater.Inflate(Resource.Layout.radio_button_item, (ViewGroup)null);
                this.textView = (CheckedTextView)view.FindViewById<CheckedTextView>(16908308);
                this.textView.Text = this.text;
                return view;
            }
        }
    }
}
