/*
 * Shows one level of the reports tree as a list, starting from the node named by the "root" extra.
 * Only child nodes the current user's restrictions allow are listed. Tapping a branch opens
 * another instance of this screen rooted at that branch, and tapping a leaf opens the report
 * filter screen, so users drill down one level per activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Warehouse.Business.Entities;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using LanviTia.Adapters;
using System;
using System.Linq;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/report")]
    class ReportsList : BaseListActivity
    {
        private ArrayAdapter<ReportEntryNode> nodesAdapter;

        protected override string PageName { get { return "Reports"; } }

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);

            // When AutoLoginUser returns true, the rest of setup is skipped and the list is not
            // built.
            if (AutoLoginUser())
                return;

            var root = this.Intent.Extras.GetString("root");
            var node = ApplicationDomain.ReportsTree.FindNode(root);
            var restrictions = BusinessDomain.RestrictionTree;

            // The title is taken from the restriction tree entry for this node, with trailing dots
            // trimmed (the node's name where the tree's key is a hidden string).
            Title = ReportNodeAdapter.GetCaption(node);

            // Children are filtered by node name against the restriction tree, so nodes the user
            // cannot access never appear.
            nodesAdapter = new ReportNodeAdapter(this, node.Children.Where(n => restrictions.HasAccess(n.Name)).ToList());
            livBaseList.Adapter = nodesAdapter;
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            var node = nodesAdapter.GetItem(position);

            // The next screen is chosen by whether the tapped node has children; its name is
            // passed as "root" either way.
            var intent = new Intent(this, node.Children.Count > 0 ? typeof(ReportsList) : typeof(ReportFilter));
            intent.PutExtra("root", node.Name);

            StartVerifiedActivity(intent);
        }
    }
}
