/*
 * Keeps the pages of an operation screen as a stack of fragments. AppendFragment pushes,
 * RemoveFragment pops the last, Peek returns the top, and each change notifies the pager. The
 * stack is saved to a bundle as a fragment type name plus one numeric value per page, and rebuilt
 * from that bundle together with the operation and its detail list. Location, partner and
 * operation-property changes are forwarded to every items-layout page.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using System;
using System.Collections.Generic;
using System.Globalization;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.TouchScreen;

namespace LanviTia.Adapters
{
    class OperationPagerAdapter : FragmentStatePagerAdapter
    {
        private readonly List<Fragment> fragments = new List<Fragment>();

        public OperationPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {
        }
        
        public OperationPagerAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        public override int Count => this.fragments.Count;

        public override Fragment GetItem(int position) => this.fragments[position];

        /// <summary>
        /// Returns the fragment's current index in the stack, or -2 for objects that are not
        /// fragments or are no longer in the stack.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            Fragment fragment = @object as Fragment;
            if (fragment == null)
                return -2;
            int num = this.fragments.IndexOf(fragment);
            if (num >= 0)
                return num;
            return -2;
        }

        public void AppendFragment(Fragment fragment)
        {
            this.fragments.Add(fragment);
            // Notification failures are logged as minor and not rethrown; the fragment stays added
            // either way.
            try
            {
                NotifyDataSetChanged();
            }
            catch (Exception ex) { ErrorHandling.LogException(ex, null, ErrorSeverity.Minor); }
        }

        public void RemoveFragment()
        {
            if (this.fragments.Count == 0)
                return;
            this.fragments.RemoveAt(this.fragments.Count - 1);
            try
            {
                NotifyDataSetChanged();
            }
            catch (Exception ex) { ErrorHandling.LogException(ex, null, ErrorSeverity.Minor); }
        }

        /// <summary>
        /// Writes opaCount, then for each index i (digits in the invariant culture) opaT{i} with
        /// the fragment's type name. It also writes opaP{i} with an ItemsLayout's parent item id
        /// (-1 when it has none) or an OperationDetailInfo's position. Other fragment types get
        /// only a type name.
        /// </summary>
        public void OnSaveInstanceState(Bundle outState)
        {
            outState.PutInt("opaCount", this.fragments.Count);
            for (int index = 0; index < this.fragments.Count; ++index)
            {
                string str = index.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                outState.PutString("opaT" + str, this.fragments[index].GetType().Name);
                Fragments.ItemsLayout itemsLayout = this.fragments[index] as Fragments.ItemsLayout;
                Fragments.OperationDetailInfo operationDetailInfo = this.fragments[index] as Fragments.OperationDetailInfo;
                if (itemsLayout != null)
                    outState.PutLong("opaP" + str, itemsLayout.ParentItemId ?? -1L);
                else if (operationDetailInfo != null)
                    outState.PutLong("opaP" + str, operationDetailInfo.Position);
            }
        }

        /// <summary>
        /// Expects a bundle written by OnSaveInstanceState and a detail list in the same order as
        /// when it was saved, since OperationDetailInfo pages are rebuilt by indexing that list
        /// with the stored position. Entries with any other type name are skipped, so the rebuilt
        /// stack can be shorter.
        /// </summary>
        public void OnRestoreInstanceState(Bundle bundle, Operation operation, IList<OperationDetail> operationDetails)
        {
            this.fragments.Clear();
            int int32 = bundle.GetInt("opaCount");
            for (int index = 0; index < int32; ++index)
            {
                string key1 = index.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                string str = bundle.GetString("opaT" + key1);
                long key2 = bundle.GetLong("opaP" + key1);
                Fragment fragment;
                if (str == typeof(Fragments.ItemsLayout).Name)
                {
                    long? nullable;
                    // A stored -1, or any negative value, restores a null parent item id.
                    if (key2 >= 0L)
                    {
                        long num = key2;
                        nullable = new long?(num);
                    }
                    else
                        nullable = new long?();
                    fragment = (Fragment)new Fragments.ItemsLayout(nullable, operation);
                }
                else
                {
                    if (!(str == typeof(Fragments.OperationDetailInfo).Name))
                        continue;
                    fragment = (Fragment)new Fragments.OperationDetailInfo(operationDetails[(int)key2], (int)key2);
                }
                this.fragments.Add(fragment);
            }
            this.NotifyDataSetChanged();
        }

        public Fragment Peek() => fragments.Count == 0 ? null : this.fragments[this.fragments.Count - 1];

        public void OnLocationOrPartnerChanged(Warehouse.Business.Operations.Operation operation)
        {
            // Operation types priced by purchase price use the cost group. Transfers take their
            // root location from the source location, and other operations from the operation's
            // location.
            PriceGroup priceGroup = Operation.GetOperationTypeUsesPriceIn(operation.OperationType) ? PriceGroup.Cost : operation.GetPriceGroup();
            long rootLocation = Entity.GetRootLocation(operation is Transfer ? (operation as Transfer).SourceLocationId : operation.LocationId);
            foreach (Fragment fragment in this.fragments)
            {
                Fragments.ItemsLayout itemsLayout = fragment as Fragments.ItemsLayout;
                itemsLayout?.OnLocationOrPartnerChanged(priceGroup, rootLocation);
            }
        }

        public void OnOperationPropertyChanged()
        {
            // Does nothing unless the layout add-in's
            // DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction setting is on.
            if (!LayoutConfiguration.Addin.DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction) return;
            foreach (Fragment fragment in this.fragments)
            {
                Fragments.ItemsLayout itemsLayout = fragment as Fragments.ItemsLayout;
                itemsLayout?.OnOperationPropertyChanged();
            }
        }

    }
}
