using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace LanviTia.Controls
{
    /// <summary>
    /// A progress dialog with a title, a bar and a percent text; the bar spins while the length of
    /// the work is unknown (Indeterminate). It cannot be cancelled by the user.
    /// </summary>
    internal class CustomProgressDialog : Dialog
    {
        private readonly TextView lblProgressMessage;
        private readonly ProgressBar pgbProgress;

        private CustomProgressDialog(Context context) : base(context)
        {
            var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };

            pgbProgress = new ProgressBar(context) { Id = Resource.Id.pgbProgress, Max = 100 };
            layout.AddView(pgbProgress, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            lblProgressMessage = new TextView(context) { Id = Resource.Id.lblProgressMessage };
            layout.AddView(lblProgressMessage, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            SetContentView(layout);
            SetCancelable(false);
            SetCanceledOnTouchOutside(false);
        }

        /// <summary>
        /// A dialog with the title, at 0 %; call Show to show it.
        /// </summary>
        public static CustomProgressDialog Create(Context context, string title)
        {
            var dialog = new CustomProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetProgressWithText(0);
            return dialog;
        }

        /// <summary>
        /// True while the length of the work is unknown: the bar spins and no percent is shown.
        /// </summary>
        public bool Indeterminate
        {
            get { return pgbProgress.Indeterminate; }
            set
            {
                pgbProgress.Indeterminate = value;
                lblProgressMessage.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Shows the percent done (0 to 100) on the bar and as text.
        /// </summary>
        public void SetProgressWithText(double percent)
        {
            int value = (int)Math.Round(Math.Max(0, Math.Min(100, percent)));
            pgbProgress.Progress = value;
            lblProgressMessage.Text = value + " %";
        }
    }
}
