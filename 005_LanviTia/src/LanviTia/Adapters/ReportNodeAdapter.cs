using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Reporting;

namespace LanviTia.Adapters
{
    /// <summary>
    /// Rows of the reports menu: a folder for a group of reports, a report icon for a report;
    /// the text is the caption of the entry's restriction.
    /// </summary>
    internal class ReportNodeAdapter : ArrayAdapter<ReportEntryNode>
    {
        private readonly IList<ReportEntryNode> nodes;

        public ReportNodeAdapter(Context context, IList<ReportEntryNode> nodes)
            : base(context, Resource.Layout.list_row, nodes)
        {
            this.nodes = nodes;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(Resource.Layout.list_row, parent, false);
            var node = nodes[position];

            var icon = view.FindViewById<ImageView>(Resource.Id.icon);
            icon.Visibility = ViewStates.Visible;
            icon.SetImageResource(node.Children.Count > 0 ? Resource.Drawable.folder : Resource.Drawable.report);
            ComponentHelper.MakeDark(icon, Context);

            view.FindViewById<TextView>(Resource.Id.label).Text = GetCaption(node);
            return view;
        }

        /// <summary>
        /// The translated caption of the entry (its restriction's text without the trailing
        /// dots); the name when the restriction tree has no such entry.
        /// </summary>
        public static string GetCaption(ReportEntryNode node)
        {
            var restriction = BusinessDomain.RestrictionTree?.FindNode(node.Name);
            return restriction?.Value?.TrimEnd('.') ?? node.Name;
        }
    }
}
