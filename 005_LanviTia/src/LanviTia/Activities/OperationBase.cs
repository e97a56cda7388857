using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using LanviTia.Controls;
using LanviTia.Fragments;
using LanviTia.TouchScreen;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.TouchScreen;

namespace LanviTia.Activities
{
    /// <summary>
    /// The screen of one operation (sale, purchase, transfer, …): the partner button, the item
    /// grid pages (ItemsLayout, OperationDetailInfo) in a ViewPager, and the list of the lines.
    /// The subclass holds the operation; this class adds items, edits lines, asks for the payment
    /// and runs the save in the background.
    /// </summary>
    internal abstract class OperationBase : BaseActivity, IAutoSaveableActivity
    {
        /// <summary>
        /// Request codes of the screens an operation screen starts for a result.
        /// </summary>
        protected static class RequestCodes
        {
            public const int ChoosePartner = 0x100;
            public const int NewSale = 0x101;
            public const int OpenSaleOrder = 0x102;
        }

        protected long locationId = -1;
        protected Location location;
        protected Partner partner;
        protected long operationId = -1;
        protected int selectedOperationDetail = -1;
        protected bool editMode;
        protected bool saving;
        protected Lot codeLot;
        protected IMenuItem menuSave;
        protected IMenuItem menuFinish;

        [AndroidView]
        protected Button btnOrderCustomer = null;

        [AndroidView]
        protected TextView lblOperationDestination = null;

        [AndroidView]
        protected ListView listViewOrder = null;

        [AndroidView]
        protected ViewPager fragment_container = null;

        private ProgressDialog savingDialog;

        /// <summary>
        /// The pages of the item grid and of the selected line.
        /// </summary>
        public ViewPager ViewPager => fragment_container;

        private OperationPagerAdapter PagerAdapter => fragment_container?.Adapter as OperationPagerAdapter;

        #region Members of the subclasses

        protected abstract Operation Operation { get; set; }

        /// <summary>
        /// Loads the operation with the id operationId, for editing.
        /// </summary>
        protected abstract void LoadSavedOperation();

        protected abstract IListAdapter GetOperationAdapter();

        protected internal abstract void RefreshOperationAdapter();

        /// <summary>
        /// -1 when the operation takes goods out of the location, 1 when it brings them in.
        /// </summary>
        public abstract int GetOperationSign();

        public abstract int GetOperationDetailsCount();

        public abstract IList<OperationDetail> GetOperationDetails();

        public abstract OperationDetail GetOperationDetail(int index);

        protected abstract OperationDetail AddOperationDetail();

        protected internal abstract void RemoveOperationDetail(int row);

        protected abstract void OnLocationChanged(Location oldLocation);

        protected abstract void DetailLotsEvaluate(OperationDetail detail, Lot lot);

        public abstract AutoSavePageState GetCurrentState();

        protected virtual void OnPartnerChanged(Partner oldPartner, Action onFinished)
        {
            onFinished();
        }

        protected virtual void ApplyDetailPriceRules(OperationDetail detail)
        {
        }

        protected virtual bool ApplyPriceRulesBeforeOperationSaved()
        {
            return true;
        }

        protected virtual bool CanUseAdvancePayments => false;

        protected virtual bool CanShowDiscount()
        {
            return BusinessDomain.AppConfiguration.AllowPercentDiscounts;
        }

        protected virtual bool CanAddNewItemsToOperation()
        {
            return true;
        }

        protected virtual bool GetPaymentButtonsAvailable()
        {
            return menuFinish?.IsVisible == true && menuFinish.IsEnabled;
        }

        /// <summary>
        /// True when the operation is stored (it has been saved before).
        /// </summary>
        protected virtual bool CheckOperationSaved()
        {
            return Operation.Id > 0;
        }

        /// <summary>
        /// Shows the line on the customer display.
        /// </summary>
        protected virtual void DisplayDetail(OperationDetail detail)
        {
        }

        protected virtual void SetNewLocation(Location newLocation)
        {
            Operation.LocationId = newLocation.Id;
            Operation.Location2 = newLocation.Name;
        }

        #endregion

        #region Lifecycle

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetNavigatedContentView(Resource.Layout.operation);
            if (AutoLoginUser())
                return;

            // Every device (scale, display, cash drawer...) starts here once its settings changed or the app started.
            if (!BusinessDomain.DeviceManager.HardwareInitialized)
                DataHelper.FireAndForget(BusinessDomain.DeviceManager.InitAllHardware);

            if (locationId <= 0)
                locationId = Intent.GetLongExtra("locationId", 1);
            operationId = Intent.GetLongExtra("operationId", -1);

            if (bundle != null)
            {
                locationId = bundle.GetLong("locationId", locationId);
                operationId = bundle.GetLong("operationId", operationId);
                selectedOperationDetail = bundle.GetInt("selectedOperationDetail", -1);
            }

            if (operationId > 0)
            {
                editMode = true;
                LoadSavedOperation();
                locationId = Operation.LocationId;
            }
            else
                RestoreAutoSavedOperation();

            // The partner is read first: it makes the operation, which SetNewLocation of a subclass may use as a field.
            long partnerId = Operation.PartnerId > 0 ? Operation.PartnerId : Intent.GetLongExtra("customerId", 1);
            if (bundle != null)
                partnerId = bundle.GetLong("partnerId", partnerId);

            location = Location.Cache.GetById(locationId);
            if (location != null)
                SetNewLocation(location);

            partner = Partner.Cache.GetById(partnerId) ?? Partner.Cache.GetById(1);
            if (partner != null)
            {
                Operation.PartnerId = partner.Id;
                Operation.PartnerName2 = partner.Name;
            }

            if (!editMode)
            {
                var user = BusinessDomain.LoggedInUser;
                if (Operation.UserId <= 0)
                {
                    Operation.UserId = user.Id;
                    Operation.UserName2 = user.Name;
                }
                Operation.LoggedInUserId = user.Id;
            }

            btnOrderCustomer.Text = partner?.Name;
            btnOrderCustomer.Click += (sender, e) => OnPartnerClicked(sender, e);
            lblOperationDestination.Visibility = ViewStates.Gone;

            var pagerAdapter = new OperationPagerAdapter(SupportFragmentManager);
            fragment_container.Adapter = pagerAdapter;
            if (bundle != null && bundle.ContainsKey("opaCount"))
                pagerAdapter.OnRestoreInstanceState(bundle, Operation, GetOperationDetails());
            else
                pagerAdapter.AppendFragment(new ItemsLayout(null, Operation));

            SetOperationAdapter();
            listViewOrder.ItemClick += (sender, e) => SetSelectedDetail(e.Position);

            Operation.PropertyChanged += OnOperationPropertyChanged;
        }

        /// <summary>
        /// An operation opened directly from an auto-saved state (Root "autosaveId") continues it.
        /// </summary>
        private void RestoreAutoSavedOperation()
        {
            string autosaveId = Intent.GetStringExtra("autosaveId");
            if (string.IsNullOrEmpty(autosaveId))
                return;

            var state = AutoSavePageState.GetAllCurrent().FirstOrDefault(s => s.Id.ToString() == autosaveId);
            if (state?.Operation == null || state.Operation.GetType() != Operation.GetType())
                return;

            Operation = state.Operation;
            Operation.IsDirty = state.OperationIsDirty;
            if (Operation.LocationId > 0)
                locationId = Operation.LocationId;
        }

        protected override void OnStart()
        {
            base.OnStart();
            EnableBarcodeScanner();
        }

        protected override void OnStop()
        {
            DisableBarcodeScanner();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            DismissSavingDialog();
            base.OnDestroy();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutLong("locationId", locationId);
            outState.PutLong("operationId", operationId);
            outState.PutLong("partnerId", partner?.Id ?? -1);
            outState.PutInt("selectedOperationDetail", selectedOperationDetail);
            PagerAdapter?.OnSaveInstanceState(outState);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.operation, menu);

            menuSave = menu.FindItem(Resource.Id.btnSave);
            menuSave.SetTitle(Translator.GetString("Save"));
            menuSave.SetVisible(false);

            menuFinish = menu.FindItem(Resource.Id.btnFinish);
            menuFinish.SetTitle(Translator.GetString("Finish"));

            var scanItem = menu.FindItem(Resource.Id.btnBarcodeScan);
            scanItem.SetTitle(Translator.GetString("Scan"));
            scanItem.SetVisible(BusinessDomain.AppConfiguration.ShowScanBarcodeInOperations);

            UpdateMenuVisibility();

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.btnFinish)
            {
                OnMenuFinishSelected(null);
                return true;
            }

            if (item.ItemId == Resource.Id.btnBarcodeScan)
            {
                BarcodeScanner.InitiateScan(this);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode != Result.Ok || data == null)
                return;

            switch (requestCode)
            {
                case RequestCodes.ChoosePartner:
                    var newPartner = Partner.Cache.GetById(data.GetLongExtra("customerId", 1));
                    if (newPartner != null)
                        SetNewPartner(newPartner);
                    break;

                case RequestCodes.NewSale:
                    // A new order for the chosen partner at the same location; this one stays
                    // as it was saved.
                    var intent = new Intent(this, GetType());
                    intent.PutExtra("locationId", location?.Id ?? locationId);
                    intent.PutExtra("customerId", data.GetLongExtra("customerId", 1));
                    intent.PutExtra("restaurantOrderId", -1L);
                    StartVerifiedActivity(intent);
                    Finish();
                    break;
            }
        }

        protected internal override void OnBarcodeScanned(object sender, BarcodeScannedArgs e)
        {
            string barcode = e.Barcode;
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                Item item = Item.GetByBarCode(barcode);
                if (item == null)
                {
                    LongToast(Translator.GetString("The item was not found!"));
                    return;
                }

                if (!BusinessDomain.AppConfiguration.AskForQuantityWhenBarcodeIsScannedInOperations)
                {
                    AddItemToOperation(item.Id, 0, 0, codeLot, true);
                    return;
                }

                RunOnUiThread(() => NumpadDialog.Show(this, 1, quantity =>
                {
                    if (quantity > 0)
                        ApplicationDomain.InvokeBackgroundAction(() => AddItemToOperation(item.Id, quantity, 0, codeLot, true));
                }));
            });
        }

        #endregion

        #region Lines

        /// <summary>
        /// Adds the item to the operation, or adds the quantity to its line when lines of the same
        /// item are combined. A quantity of 0 means one. May run off the UI thread; the list is
        /// refreshed on the UI thread. Null when the item cannot be added.
        /// </summary>
        public virtual OperationDetail AddItemToOperation(long itemId, double quantity = 0, double? discount = 0, Lot cLot = null, bool foundByBarcode = false)
        {
            if (!CanAddNewItemsToOperation())
            {
                LongToast(Translator.GetString("New items cannot be added to this operation!"));
                return null;
            }

            Item item = Item.Cache.GetById(itemId) ?? Item.GetById(itemId);
            if (item == null)
            {
                LongToast(Translator.GetString("The item was not found!"));
                return null;
            }

            if (quantity <= 0)
                quantity = 1;

            OperationDetail detail = null;
            var details = GetOperationDetails();
            bool combine = LayoutConfiguration.Addin.CombineDetailsOnOrder;
            int existing = -1;
            if (combine)
                for (int i = details.Count - 1; i >= 0; i--)
                    if (details[i].ItemId == itemId && (cLot == null || details[i].LotId == cLot.ID))
                    {
                        existing = i;
                        break;
                    }

            if (existing >= 0)
            {
                var list = details.ToList();
                double left = GetDetailQuantityLeft(list, existing, ref quantity);
                detail = list[existing];
                if (quantity > 0)
                    IncrementDetailQuantity(detail, quantity);
                ApplyDetailPriceRules(detail);

                // What does not fit on the line (e.g. beyond an order's quantity) goes on a new one.
                if (left > 0)
                    detail = AddNewLine(item, left, discount, cLot);
            }
            else
                detail = AddNewLine(item, quantity, discount, cLot);

            if (detail == null)
                return null;

            Invoke(() =>
            {
                RefreshOperationAdapter();
                UpdateMenuVisibility();
            });
            DisplayDetail(detail);

            return detail;
        }

        private OperationDetail AddNewLine(Item item, double quantity, double? discount, Lot lot)
        {
            OperationDetail detail = AddOperationDetail();
            bool evaluated = detail.ItemEvaluate(new ItemEvaluateArgs
            {
                Item = item,
                PriceGroup = GetPriceGroup(),
                LocationId = Operation.LocationId,
                UpdatePrice = true
            });

            if (!evaluated)
            {
                RemoveOperationDetail(GetOperationDetailsCount() - 1);
                LongToast(string.Format(Translator.GetString("The item \"{0}\" cannot be added to this operation!"), item.Name));
                return null;
            }

            // A weighed item keeps the weight the scale gave it.
            if (!detail.CheckMeasuringWeightIsAvailable() || !BusinessDomain.AppConfiguration.ElectronicScaleEnabled)
                SetDetailQuantity(detail, quantity, true);
            if (discount.HasValue && discount.Value > 0 && CanShowDiscount())
                detail.Discount = discount.Value;

            if (lot != null)
                detail.LotEvaluate(lot);
            else
                LotsEvaluate(detail, codeLot);

            ApplyDetailPriceRules(detail);
            return detail;
        }

        private PriceGroup GetPriceGroup()
        {
            return Operation.GetOperationTypeUsesPriceIn(Operation.OperationType) ? PriceGroup.WholesaleWithVat : Operation.GetPriceGroup();
        }

        /// <summary>
        /// The quantity (of the quantity to add to the line at detailIndex) that does not fit on
        /// that line and goes on a new one; quantity is lowered to what fits. All fits by default.
        /// </summary>
        protected virtual double GetDetailQuantityLeft(List<OperationDetail> details, int detailIndex, ref double quantity)
        {
            return 0;
        }

        protected virtual void SetDetailQuantity(OperationDetail detail, double quantity, bool isNew)
        {
            detail.Quantity = quantity;
        }

        protected virtual void IncrementDetailQuantity(OperationDetail detail, double quantity)
        {
            SetDetailQuantity(detail, detail.Quantity + quantity, false);
        }

        /// <summary>
        /// Splits the line over the lots of its item when lots are used.
        /// </summary>
        protected void LotsEvaluate(OperationDetail detail, Lot lot)
        {
            if (!BusinessDomain.AppConfiguration.ItemsManagementUseLots)
                return;

            DetailLotsEvaluate(detail, lot);
        }

        public void SetOperationDetailQuantity(int index, double quantity)
        {
            var detail = GetOperationDetail(index);
            SetDetailQuantity(detail, quantity, false);
            LotsEvaluate(detail, codeLot);
            ApplyDetailPriceRules(detail);
            OnDetailChanged(detail);
        }

        public virtual void SetOperationDetailPrice(int index, double value)
        {
            var detail = GetOperationDetail(index);
            detail.OriginalPriceOutEvaluate(value);
            detail.ManualSalePrice = true;
            OnDetailChanged(detail);
        }

        public void SetOperationDetailPriceIn(int index, double value)
        {
            var detail = GetOperationDetail(index);
            detail.OriginalPriceInEvaluate(value, Operation);
            OnDetailChanged(detail);
        }

        public void SetOperationDetailDiscount(int index, double value)
        {
            var detail = GetOperationDetail(index);
            detail.Discount = value;
            OnDetailChanged(detail);
        }

        /// <summary>
        /// Puts the measurement unit item (the item itself or one of its addon unit items) on the
        /// line, keeping the amount of goods when the settings say so.
        /// </summary>
        public void SetOperationDetailMeasUnit(int index, Item unitItem)
        {
            var detail = GetOperationDetail(index);
            Item oldItem = Item.Cache.GetById(detail.ItemId);
            double quantity = detail.Quantity;

            if (!detail.ItemEvaluate(new ItemEvaluateArgs { Item = unitItem, PriceGroup = GetPriceGroup(), LocationId = Operation.LocationId, UpdatePrice = true }))
                return;

            if (BusinessDomain.AppConfiguration.RecalculateQuantityWhenChangingTheMeasurementUnit && oldItem != null)
            {
                double oldRatio = oldItem.IsAddonUnitItem ? oldItem.MUnitRatio : 1;
                double newRatio = unitItem.IsAddonUnitItem ? unitItem.MUnitRatio : 1;
                if (newRatio > 0)
                    quantity = quantity * oldRatio / newRatio;
            }

            SetDetailQuantity(detail, quantity, false);
            ApplyDetailPriceRules(detail);
            OnDetailChanged(detail);
        }

        /// <summary>
        /// The modifiers of the line are kept in its note.
        /// </summary>
        public void SetOperationDetailModifiers(int index, string note)
        {
            var detail = GetOperationDetail(index);
            detail.Note = note;
            OnDetailChanged(detail);
        }

        /// <summary>
        /// False (with a message) for a discount outside 0..100 %; value is rounded.
        /// </summary>
        public bool CheckDiscountPercent(int index, ref double value)
        {
            if (!CanShowDiscount())
            {
                LongToast(Translator.GetString("Discounts are not allowed in this operation!"));
                return false;
            }

            if (value < 0 || value > 100)
            {
                LongToast(Translator.GetString("The discount must be between 0 and 100 percent!"));
                return false;
            }

            value = Math.Round(value, 2);
            return true;
        }

        private void OnDetailChanged(OperationDetail detail)
        {
            Operation.IsDirty = true;
            Invoke(() =>
            {
                RefreshOperationAdapter();
                UpdateMenuVisibility();
            });
            DisplayDetail(detail);
        }

        protected void SetOperationAdapter()
        {
            listViewOrder.Adapter = GetOperationAdapter();
        }

        /// <summary>
        /// Shows the line's page (quantity, prices, discount, modifiers) over the item grid.
        /// </summary>
        protected void SetSelectedDetail(int index)
        {
            if (index < 0 || index >= GetOperationDetailsCount())
                return;

            var pagerAdapter = PagerAdapter;
            if (pagerAdapter.Peek() is OperationDetailInfo)
                pagerAdapter.RemoveFragment();

            selectedOperationDetail = index;
            pagerAdapter.AppendFragment(new OperationDetailInfo(GetOperationDetail(index), index));
            fragment_container.CurrentItem = pagerAdapter.Count - 1;
            RefreshOperationAdapter();
        }

        /// <summary>
        /// Closes the line's page and goes back to the item grid.
        /// </summary>
        public void CloseOperationDetailInfo()
        {
            var pagerAdapter = PagerAdapter;
            if (pagerAdapter?.Peek() is OperationDetailInfo)
                pagerAdapter.RemoveFragment();

            selectedOperationDetail = -1;
            if (pagerAdapter != null)
                fragment_container.CurrentItem = Math.Max(0, pagerAdapter.Count - 1);
            RefreshOperationAdapter();
            UpdateMenuVisibility();
        }

        #endregion

        #region Orders

        /// <summary>
        /// Adds the lines of the order (the sales or purchase order this operation fulfils).
        /// </summary>
        protected void EnsureExpectedDetailsFromOrder(IEnumerable<OperationDetail> orderDetails)
        {
            foreach (var orderDetail in orderDetails)
            {
                Item item = Item.Cache.GetById(orderDetail.ItemId);
                if (item == null)
                    continue;

                OperationDetail detail = AddOperationDetail();
                if (!detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, PriceGroup = GetPriceGroup(), LocationId = Operation.LocationId, UpdatePrice = false }))
                {
                    RemoveOperationDetail(GetOperationDetailsCount() - 1);
                    continue;
                }

                detail.Quantity = orderDetail.Quantity;
                detail.OriginalPriceInEvaluate(orderDetail.OriginalPriceIn, Operation);
                detail.OriginalPriceOutEvaluate(orderDetail.OriginalPriceOut);
                detail.Discount = orderDetail.Discount;
                detail.Note = orderDetail.Note;
            }

            Invoke(() =>
            {
                RefreshOperationAdapter();
                UpdateMenuVisibility();
            });
        }

        /// <summary>
        /// The quantity of the line's item the order still expects on this line: the order's
        /// quantity of the item less what the other lines of the item already hold.
        /// </summary>
        protected double GetExpectedDetailQuantity(IEnumerable<OperationDetail> orderDetails, OperationDetail detail)
        {
            double ordered = orderDetails.Where(d => d.ItemId == detail.ItemId).Sum(d => d.Quantity);
            double onOtherLines = GetOperationDetails().Where(d => d != detail && d.ItemId == detail.ItemId).Sum(d => d.Quantity);
            return Math.Max(0, ordered - onOtherLines);
        }

        /// <summary>
        /// Runs onMatch when the quantities per item equal the order's, or when the user confirms
        /// to go on with different quantities.
        /// </summary>
        protected void CheckOrderQuantityMatch(List<OperationDetail> orderDetails, Action onMatch)
        {
            var ordered = orderDetails.GroupBy(d => d.ItemId).ToDictionary(g => g.Key, g => g.Sum(d => d.Quantity));
            var current = GetOperationDetails().GroupBy(d => d.ItemId).ToDictionary(g => g.Key, g => g.Sum(d => d.Quantity));

            bool match = ordered.Count == current.Count &&
                ordered.All(o => current.TryGetValue(o.Key, out double q) && Quantity.Round(q) == Quantity.Round(o.Value));
            if (match)
            {
                onMatch();
                return;
            }

            RunOnUiThread(() => new AlertDialog.Builder(this)
                .SetMessage(Translator.GetString("The quantities differ from the ones in the order. Do you want to continue?"))
                .SetPositiveButton(Translator.GetString("Yes"), (s, e) => onMatch())
                .SetNegativeButton(Translator.GetString("No"), (s, e) => { })
                .Show());
        }

        #endregion

        #region Location and partner

        protected virtual void OnPartnerClicked(object sender, EventArgs e)
        {
            var intent = ChooseEditPartners.GetChooseCustomerIntent(this, Operation.OperationType, location?.Id ?? locationId);
            StartActivityForResult(intent, RequestCodes.ChoosePartner);
        }

        protected void SetNewPartner(Partner newPartner)
        {
            Partner oldPartner = partner;
            partner = newPartner;
            Operation.PartnerId = newPartner.Id;
            Operation.PartnerName2 = newPartner.Name;
            btnOrderCustomer.Text = newPartner.Name;

            if (oldPartner == null || oldPartner.Id == newPartner.Id)
                return;

            OnPartnerChanged(oldPartner, () =>
            {
                PagerAdapter?.OnLocationOrPartnerChanged(Operation);
                RefreshOperationAdapter();
                UpdateMenuVisibility();
            });
        }

        protected void OnOperationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invoke(() =>
            {
                PagerAdapter?.OnOperationPropertyChanged();
                UpdateMenuVisibility();
            });
        }

        #endregion

        #region Screen

        /// <summary>
        /// The screen's title (the operation) and subtitle (the location).
        /// </summary>
        protected void UpdateOperationType(string operationTitle)
        {
            Title = operationTitle;
            SupportActionBar.Subtitle = location?.Name;
        }

        protected virtual void UpdateMenuVisibility()
        {
            SetMenuFinishEnabled(GetOperationDetailsCount() > 0 && !saving);
        }

        protected void SetMenuFinishEnabled(bool enabled)
        {
            menuFinish?.SetEnabled(enabled);
        }

        /// <summary>
        /// The operation type the screen was opened for (a sale screen holds a restaurant order).
        /// </summary>
        public OperationType GetOperationType()
        {
            return (OperationType)Intent.GetIntExtra("operationType", (int)Operation.OperationType);
        }

        public string GetOperationNote()
        {
            return Operation.Note;
        }

        public void SetOperationNote(string note)
        {
            Operation.Note = note;
        }

        /// <summary>
        /// The end of day report of the grid button.
        /// </summary>
        public void RunEndOfDayReport(Entity entity)
        {
            new EndOfDayReport(entity).Run(this, location?.Id ?? locationId);
        }

        #endregion

        #region Finishing

        /// <summary>
        /// Finish: checks the operation and its price rules, then saves it without a payment.
        /// </summary>
        public virtual void OnMenuFinishSelected(long? defaultPaymentTypeId)
        {
            if (saving || !ValidateOperation() || !ApplyPriceRulesBeforeOperationSaved())
                return;

            FinishOperation(null);
        }

        /// <summary>
        /// Checks the operation and its price rules, then asks for the payment; the payment
        /// dialog's answer finishes the operation.
        /// </summary>
        protected void AskForPaymentAndFinishOperation(bool usePOSPayment, long? defaultPaymentTypeId)
        {
            if (saving || !ValidateOperation() || !ApplyPriceRulesBeforeOperationSaved())
                return;

            PaymentDialog.Create(this, Operation, usePOSPayment, usePOSPayment, usePOSPayment, defaultPaymentTypeId, FinishOperation);
        }

        /// <summary>
        /// True when the operation has lines with valid quantities.
        /// </summary>
        protected virtual bool ValidateOperation()
        {
            var details = GetOperationDetails();
            if (details.Count == 0)
            {
                LongToast(Translator.GetString("The operation has no items!"));
                return false;
            }

            var invalid = details.FirstOrDefault(d => d.Quantity < 0 || double.IsNaN(d.Quantity));
            if (invalid != null)
            {
                LongToast(string.Format(Translator.GetString("The quantity of item \"{0}\" is not valid!"), invalid.ItemName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called by the subclass when its operation is saved: shows the change, drops the
        /// auto-saved state and opens the next screen (a new operation, or the login); an operation
        /// opened for editing (from its report) goes back to the report with Ok instead.
        /// </summary>
        protected virtual void FinishOperation(PaymentDialogResult info)
        {
            if (info != null)
                ShowChange(info);

            ApplicationDomain.ClearAutoSave();

            RunOnUiThread(() =>
            {
                DismissSavingDialog();

                if (editMode)
                {
                    SetResult(Result.Ok);
                    Finish();
                    return;
                }

                Intent next;
                if (LayoutConfiguration.Addin.AutoLogoutOnOperationSave)
                {
                    BusinessDomain.LoggedInUser = null;
                    next = LoginUser(this);
                }
                else
                    next = GetOperationFinishedIntent(this, GetOperationType());

                StartVerifiedActivity(next);
                Finish();
            });
        }

        /// <summary>
        /// Runs the save in the background, once at a time; the saving dialog is closed when it
        /// ends however it ends.
        /// </summary>
        protected void StartSavingProcess(Action save)
        {
            if (saving)
                return;

            saving = true;
            UpdateMenuVisibility();

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                try
                {
                    save();
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                    LongToast(Translator.GetString("An error occurred while saving the operation!"));
                }
                finally
                {
                    saving = false;
                    RunOnUiThread(() =>
                    {
                        DismissSavingDialog();
                        UpdateMenuVisibility();
                    });
                }
            });
        }

        protected void ShowSavingDialog()
        {
            Invoke(() =>
            {
                if (savingDialog != null || IsFinishing)
                    return;

                savingDialog = new ProgressDialog(this);
                savingDialog.SetMessage(Translator.GetString("Saving..."));
                savingDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                savingDialog.SetCancelable(false);
                savingDialog.Show();
            });
        }

        protected void DismissSavingDialog()
        {
            Invoke(() =>
            {
                try
                {
                    savingDialog?.Dismiss();
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex, null, ErrorSeverity.Minor);
                }

                savingDialog = null;
            });
        }

        /// <summary>
        /// Tells the change to give back when more was paid than due.
        /// </summary>
        protected void ShowChange(PaymentDialogResult info)
        {
            double change = info.PaymentEntered - info.TotalToPay;
            if (change < 0.005)
                return;

            LongToast(string.Format(Translator.GetString("Change: {0}"), Currency.ToString(change, PriceType.Default)));
        }

        /// <summary>
        /// Fills what the operation needs before it is committed: date, user, workstation and
        /// location (for a transfer, the source location is the one whose stock is used).
        /// </summary>
        public static void PrepareOperationBeforeSave(Operation operation, long? locationId = null)
        {
            var user = BusinessDomain.LoggedInUser;
            if (operation.UserId <= 0)
            {
                operation.UserId = user.Id;
                operation.UserName2 = user.Name;
            }
            operation.LoggedInUserId = user.Id;

            var workstation = BusinessDomain.CurrentWorkstation;
            if (workstation != null && workstation.IsSaved)
                operation.WorkstationId = workstation.Id;

            if (operation.Id <= 0)
                operation.Date = BusinessDomain.Today;

            if (locationId.HasValue && locationId.Value > 0 && operation.LocationId <= 0)
                operation.LocationId = locationId.Value;
        }

        #endregion
    }
}
