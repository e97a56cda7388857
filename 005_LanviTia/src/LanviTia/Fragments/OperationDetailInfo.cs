/*
 * A fragment that shows and edits one line of an operation, picked by its position: quantity,
 * measurement unit, purchase price, sale price, percent discount, final price and a modifiers
 * note. The detail constructor copies the line's values into plain fields. OnSaveInstanceState and
 * OnCreate carry those fields through a Bundle when the system recreates the fragment.
 * OnViewStateRestored wires every widget so each change is first written to the hosting
 * OperationBase activity by position, and then the final price is read back from the activity's
 * detail. The modifier and measurement-unit dialogs load their data on a background thread and
 * build their views on the UI thread. Their checked-change handlers find entries through index
 * lists that run parallel to the shown controls.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Activities;
using LanviTia.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Operations;
using Warehouse.Business.Entities;
using Warehouse.TouchScreen;
using static Warehouse.Business.BusinessDomain;
using Str = Warehouse.Data.Str;
using Number = Warehouse.Data.Number;

namespace LanviTia.Fragments;

/// <summary>
/// The widgets only mirror the value fields below, and every edit is pushed to the activity's
/// detail. Because of this, the fields can be rebuilt from a Bundle without reaching the detail
/// object.
/// </summary>
internal class OperationDetailInfo : BaseFragment
{
    /// <summary>
    /// Set once the fields are filled, by the detail constructor or from a Bundle in OnCreate. When
    /// it is set, OnCreate does not read the Bundle, so values already held are kept.
    /// </summary>
    private bool infoSet;
    /// <summary>
    /// True when the detail has no stored id (DetailId &lt;= 0). It matters only when
    /// AllowNewOrderCorrections grants corrections to unsaved lines.
    /// </summary>
    private bool isNewDetail;
    /// <summary>
    /// The index of this line in the activity's operation. Every call back into the activity passes
    /// it.
    /// </summary>
    private int position;

    /// <summary>
    /// Modifier names and free text joined by commas without spaces. noteVisible is true only for
    /// sale details and controls whether the modifiers button is shown.
    /// </summary>
    private string note;
    private bool noteVisible;
    /// <summary>
    /// Runs parallel to modifiers: index i here belongs to modifiers[i], and holds null where that
    /// entry is a divider.
    /// </summary>
    private readonly List<CheckBox> modifierCheckBoxes = new();
    /// <summary>
    /// Each entry pairs a modifier class (Value1) with a modifier item (Value2). An entry whose
    /// Value2 is null stands for a divider. Default modifiers have a null Value1, so no selection
    /// limit applies to them.
    /// </summary>
    private readonly List<ObjectsContainer<ItemsTag, Item>> modifiers = new();
    /// <summary>
    /// Runs parallel to measUnitItems. Each radio button's Tag is its index.
    /// </summary>
    private readonly List<RadioButton> measUnitRadioButtons = new();

    /// <summary>
    /// For stock-taking lines this starts from the entered quantity rather than Quantity.
    /// </summary>
    private double quantity;
    private string measUnit;
    private bool measUnitVisible;

    /// <summary>
    /// The original purchase price with VAT, before any discount. The shown final price is read
    /// from the activity's detail instead.
    /// </summary>
    private double priceIn;
    private bool priceInVisible;

    private double priceOut;
    private bool priceOutVisible;

    /// <summary>
    /// A discount percentage, shown with Percent.ToEditString.
    /// </summary>
    private double discount;
    private bool discountVisible;

    /// <summary>
    /// The widget fields marked AndroidView are used from OnViewStateRestored onwards. OnCreateView
    /// has already called LinkWidgets on the inflated layout by then.
    /// </summary>
    [AndroidView, Obfuscation(Feature = "renaming")]
    private ImageButton btnDelete;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnModificatorsValue;

    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblQuantity;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnQuantity;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnMeasUnit;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnQtyDec;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnQtyInc;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnQtyMeasure; // hidden by default, shown if electronic scale connected

    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblPriceIn;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnPriceIn;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnPriceInDec;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnPriceInInc;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblPriceInSpacer;

    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblPriceOut;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnPriceOut;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnPriceOutDec;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnPriceOutInc;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblPriceOutSpacer;

    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblDiscount;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnDiscount;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnDiscountDec;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnDiscountInc;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblDiscountSpacer;

    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblFinalPrice;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnFinalPrice;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnFinalPriceDec;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private Button btnFinalPriceInc;
    [AndroidView, Obfuscation(Feature = "renaming")]
    private TextView lblFinalPriceSpacer;

    /// <summary>
    /// Kept from the last modifiers dialog, so that ApplyModifierSelections and
    /// ModifierCheckedChange can reach its note box and dismiss it.
    /// </summary>
    private EditText modifierEditText;
    private AlertDialog modifiersDialog;
    /// <summary>
    /// Index 0 is the line's own item and the following entries are its add-on unit items. A radio
    /// button's Tag indexes into this list.
    /// </summary>
    private List<Item> measUnitItems;

    public int Position => position;

    /// <summary>
    /// The parameterless constructor is the one Android uses when it recreates a fragment. In that
    /// case infoSet stays false and OnCreate fills the fields from the saved Bundle.
    /// </summary>
    public OperationDetailInfo()
    {
    }

    public OperationDetailInfo(OperationDetail detail, int position)
    {
        this.position = position;

        // Each cast gives null for other detail types, so the visibility flags below are really
        // type checks on the detail.
        var stockTakingDetail = detail as StockTakingDetail;
        var purchaseDetail = detail as PurchaseDetail;
        var saleDetail = detail as SaleDetail;

        // The cached item can be null. Then the unit button and both price rows stay hidden.
        var item = Item.Cache.GetById(detail.ItemId);

        isNewDetail = detail.DetailId <= 0;

        note = detail.Note;
        noteVisible = saleDetail != null;

        // Stock-taking lines show the entered quantity. All other types show Quantity.
        quantity = stockTakingDetail?.EnteredQuantity ?? detail.Quantity;
        measUnit = detail.MUnitName;
        // The unit button appears only for items with add-on unit items. An item missing from the
        // cache counts as having none.
        measUnitVisible = item?.HasAddonUnitItems ?? false;

        priceIn = detail.OriginalPriceInPlusVAT;
        priceInVisible = item != null && purchaseDetail != null;

        priceOut = detail.OriginalPriceOutPlusVAT;
        // The item must exist. It is then shown either for a purchase line when the user has
        // access to sale prices, or for any variable-price item.
        priceOutVisible = item != null
                          && (purchaseDetail != null && RestrictionTree.HasAccess("mnuOperDeliveriesShowSalePrices") || item.IsVariablePrice);

        discount = detail.Discount;
        // Discount and final price are hidden only for stock-taking lines. OnViewStateRestored
        // also requires AllowPercentDiscounts.
        discountVisible = stockTakingDetail == null;

        infoSet = true;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Turns on the options menu that supplies the Close item.
        HasOptionsMenu = true;

        // A fresh start has no Bundle. A fragment built with the detail constructor already holds
        // its values, so only a recreated instance reads the Bundle.
        if (savedInstanceState == null || infoSet)
        {
            return;
        }

        // These keys must match the ones written in OnSaveInstanceState. A missing key yields the
        // Bundle's default, such as false or 0.
        isNewDetail = savedInstanceState.GetBoolean("isNewDetail");
        position = savedInstanceState.GetInt("position");

        note = savedInstanceState.GetString("note");
        noteVisible = savedInstanceState.GetBoolean("noteVisible");

        quantity = savedInstanceState.GetDouble("quantity");
        measUnit = savedInstanceState.GetString("measUnit");
        measUnitVisible = savedInstanceState.GetBoolean("measUnitVisible");

        priceIn = savedInstanceState.GetDouble("priceIn");
        priceInVisible = savedInstanceState.GetBoolean("priceInVisible");

        priceOut = savedInstanceState.GetDouble("priceOut");
        priceOutVisible = savedInstanceState.GetBoolean("priceOutVisible");

        discount = savedInstanceState.GetDouble("discount");
        discountVisible = savedInstanceState.GetBoolean("discountVisible");

        infoSet = true;
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
        // The same keys that OnCreate reads. infoSet itself is not saved, because OnCreate sets it
        // after restoring.
        base.OnSaveInstanceState(outState);

        outState.PutBoolean("isNewDetail", isNewDetail);
        outState.PutInt("position", position);

        outState.PutString("note", note);
        outState.PutBoolean("noteVisible", noteVisible);

        outState.PutDouble("quantity", quantity);
        outState.PutString("measUnit", measUnit);
        outState.PutBoolean("measUnitVisible", measUnitVisible);

        outState.PutDouble("priceIn", priceIn);
        outState.PutBoolean("priceInVisible", priceInVisible);

        outState.PutDouble("priceOut", priceOut);
        outState.PutBoolean("priceOutVisible", priceOutVisible);

        outState.PutDouble("discount", discount);
        outState.PutBoolean("discountVisible", discountVisible);
    }

    /// <summary>
    /// The views exist at this point, so all labels, texts, visibility and click handlers are set
    /// up here from the value fields.
    /// </summary>
    public override void OnViewStateRestored(Bundle savedInstanceState)
    {
        base.OnViewStateRestored(savedInstanceState);

        /* Modificators */

        // Enable modificators clicking only if defined
        if (noteVisible)
        {
            // Modifiers exist only for sale lines. For other lines the button is removed from the
            // layout.
            btnModificatorsValue.Click += BtnModificatorsValueClick;
            SetModifiersValue();
        }
        else
        {
            btnModificatorsValue.Visibility = ViewStates.Gone;
        }

        /* Delete button */
        var allowCorrections = LayoutConfigurationBase.AllowCorrections;

        // allowCorrections decides whether values may be lowered and whether the decrease buttons
        // work. Without the global right, new-order corrections allow it only for unsaved lines.
        // The lambdas below capture this value.
        if (!allowCorrections && LayoutConfigurationBase.AllowNewOrderCorrections)
        {
            allowCorrections = isNewDetail;
        }

        if (allowCorrections)
        {
            // MakeDark takes the Activity.
            btnDelete.MakeDark(Activity);
            btnDelete.Click += (_, _) =>
            {
                // A saved line (DetailId > 0) is kept with quantity 0, while an unsaved line is
                // removed from the list. Afterwards the list is refreshed and this panel is
                // closed.
                var activity = (OperationBase)Activity;
                var operationDetail = activity.GetOperationDetail(position);
                if (operationDetail.DetailId > 0)
                    activity.SetOperationDetailQuantity(position, 0);
                else
                    activity.RemoveOperationDetail(position);

                activity.RefreshOperationAdapter();
                activity.CloseOperationDetailInfo();
            };
        }
        else
        {
            btnDelete.Visibility = ViewStates.Gone;
        }

        /* Quantity */

        lblQuantity.Text = Translator.GetString("Quantity:");
        // The number is formatted with ToString, which follows the current culture.
        btnQuantity.Text = quantity.ToString();
        btnQuantity.Click += (_, _) =>
        {
            // The numpad starts at the current quantity. Without corrections, a lower value is
            // refused with a toast: for example 5 -> 3 is refused, but 5 -> 7 is accepted and
            // written to the activity.
            NumpadDialog.Show(Context, quantity, value =>
            {
                var activity = (OperationBase)Activity;
                if (value < quantity && !allowCorrections)
                {
                    activity.LongToast(Translator.GetString("You don't have permission to make discounts or corrections to the operation!"));
                    return;
                }
                quantity = value;
                activity.SetOperationDetailQuantity(position, quantity);
                btnQuantity.Text = quantity.ToString();
            });
        };

        /* Measurement unit */

        if (measUnitVisible)
        {
            btnMeasUnit.Text = measUnit;
            // Changing the unit counts as a correction, so the button is disabled without that
            // right.
            btnMeasUnit.Enabled = allowCorrections;
            btnMeasUnit.Click += BtnMeasUnitsValueClick;
        }
        else
        {
            btnMeasUnit.Visibility = ViewStates.Gone;
        }

        /* Quantity with quantity -1 and +1 */

        btnQtyDec.Text = "-1";
        // Only the decrease button depends on allowCorrections. The increase button below is
        // always enabled.
        btnQtyDec.Enabled = allowCorrections;
        btnQtyDec.Click += (_, _) =>
        {
            // Parses the shown text rather than the field, then clamps at zero. For example 0.5
            // becomes 0, not -0.5.
            quantity = System.Math.Max(Quantity.ParseExpression(btnQuantity.Text) - 1, 0);
            ((OperationBase)Activity).SetOperationDetailQuantity(position, quantity);
            btnQuantity.Text = quantity.ToString();
        };
        btnQtyInc.Text = "+1";
        btnQtyInc.Click += (_, _) =>
        {
            // Adds one to the parsed shown quantity. For example 2.5 becomes 3.5.
            quantity = Quantity.ParseExpression(btnQuantity.Text) + 1;
            ((OperationBase)Activity).SetOperationDetailQuantity(position, quantity);
            btnQuantity.Text = quantity.ToString();
        };

        /* Quantity by measuring the weight */

        btnQtyMeasure.Text = Translator.GetString("Weight");
        // The weigh button is shown only while an electronic scale is connected.
        btnQtyMeasure.Visibility = DeviceManager.ElectronicScaleConnected ? ViewStates.Visible : ViewStates.Gone;
        btnQtyMeasure.Click += (_, _) =>
        {
            var activity = (OperationBase)Activity;
            var operationDetail = activity.GetOperationDetail(position);
            // The detail decides whether weighing applies to it. If it doesn't, the click does
            // nothing.
            if (!operationDetail.CheckMeasuringWeightIsAvailable()) return;

            // default leaves Retry false. Each pass clears it, and only HandleHardwareError can
            // set it again. So a successful read ends the loop, and an error repeats it for as
            // long as the handler asks to retry.
            HardwareErrorResponse response = default;
            do
            {
                response.Retry = false;
                try
                {
                    // The sale price is passed to the scale read, and the returned weight becomes
                    // the new quantity.
                    quantity = DeviceManager.GetWeightFromElectronicScale(priceOut);
                    activity.SetOperationDetailQuantity(position, quantity);
                    btnQuantity.Text = quantity.ToString();
                }
                catch (HardwareErrorException ex)
                {
                    response = DeviceManager.HandleHardwareError(ex);
                }
            } while (response.Retry);
        };

        /* Price "In" */

        if (priceInVisible)
        {
            // Shown only for purchase lines. Each change goes to SetOperationDetailPriceIn and
            // then refreshes the final price, since the discounted price follows from it.
            lblPriceIn.Text = Translator.GetString("Purchase price:");

            btnPriceInDec.Text = "-1";
            btnPriceInDec.Enabled = allowCorrections;
            btnPriceInDec.Click += (_, _) =>
            {
                // Clamped at zero. For example 0.4 becomes 0.
                priceIn = System.Math.Max(priceIn - 1, 0);
                ((OperationBase)Activity).SetOperationDetailPriceIn(position, priceIn);
                btnPriceIn.Text = Currency.ToEditString(priceIn);
                // Null makes RefreshFinalPrice fetch the updated detail from the activity.
                RefreshFinalPrice(null);
            };

            btnPriceIn.Text = Currency.ToEditString(priceIn);
            btnPriceIn.Click += (_, _) =>
            {
                NumpadDialog.Show(Context, priceIn, value =>
                {
                    var activity = (OperationBase)Activity;
                    // Without corrections only a raise is accepted. For example 12 -> 10 is
                    // refused and 12 -> 15 is written.
                    if (value < priceIn && !allowCorrections)
                    {
                        activity.LongToast(Translator.GetString("You don't have permission to make discounts or corrections to the operation!"));
                        return;
                    }
                    priceIn = value;
                    activity.SetOperationDetailPriceIn(position, priceIn);
                    btnPriceIn.Text = Currency.ToEditString(priceIn);
                    RefreshFinalPrice(null);
                });
            };

            btnPriceInInc.Text = "+1";
            btnPriceInInc.Click += (_, _) =>
            {
                priceIn = priceIn + 1;
                ((OperationBase)Activity).SetOperationDetailPriceIn(position, priceIn);
                btnPriceIn.Text = Currency.ToEditString(priceIn);
                RefreshFinalPrice(null);
            };
        }
        else
        {
            // All five price-in views are removed, so the row takes no space.
            lblPriceIn.Visibility = ViewStates.Gone;
            btnPriceIn.Visibility = ViewStates.Gone;
            btnPriceInDec.Visibility = ViewStates.Gone;
            btnPriceInInc.Visibility = ViewStates.Gone;
            lblPriceInSpacer.Visibility = ViewStates.Gone;
        }

        /* Price "Out" */

        if (priceOutVisible)
        {
            // When both prices are shown, this one is labelled as the sale price. Otherwise it is
            // the only price and gets a plain label.
            lblPriceOut.Text = priceInVisible
                                    ? Translator.GetString("Sale price:")
                                    : Translator.GetString("Price:");
            btnPriceOutDec.Text = "-1";
            btnPriceOutDec.Enabled = allowCorrections;
            btnPriceOutDec.Click += (_, _) =>
            {
                // Clamped at zero like the purchase price. It is written through
                // SetOperationDetailPrice.
                priceOut = System.Math.Max(priceOut - 1, 0);
                ((OperationBase)Activity).SetOperationDetailPrice(position, priceOut);
                btnPriceOut.Text = Currency.ToEditString(priceOut);
                RefreshFinalPrice(null);
            };

            btnPriceOut.Text = Currency.ToEditString(priceOut);
            btnPriceOut.Click += (_, _) =>
            {
                NumpadDialog.Show(Context, priceOut, value =>
                {
                    var activity = (OperationBase)Activity;
                    // As with the purchase price, a lower sale price needs corrections.
                    if (value < priceOut && !allowCorrections)
                    {
                        activity.LongToast(Translator.GetString("You don't have permission to make discounts or corrections to the operation!"));
                        return;
                    }
                    priceOut = value;
                    activity.SetOperationDetailPrice(position, priceOut);
                    btnPriceOut.Text = Currency.ToEditString(priceOut);
                    RefreshFinalPrice(null);
                });
            };

            btnPriceOutInc.Text = "+1";
            btnPriceOutInc.Click += (_, _) =>
            {
                priceOut = priceOut + 1;
                ((OperationBase)Activity).SetOperationDetailPrice(position, priceOut);
                btnPriceOut.Text = Currency.ToEditString(priceOut);
                RefreshFinalPrice(null);
            };
        }
        else
        {
            // All five price-out views are removed.
            lblPriceOut.Visibility = ViewStates.Gone;
            btnPriceOut.Visibility = ViewStates.Gone;
            btnPriceOutDec.Visibility = ViewStates.Gone;
            btnPriceOutInc.Visibility = ViewStates.Gone;
            lblPriceOutSpacer.Visibility = ViewStates.Gone;
        }

        /* Discount */

        if (discountVisible && BusinessDomain.AppConfiguration.AllowPercentDiscounts)
        {
            // Show discount number pad even if lbl, btn and all btns are invisible (they are when price is not visible)

            lblDiscount.Text = Translator.GetString("Discount:");
            // Lowers the discount by one percentage point, for example 10 -> 9. It writes the
            // result to the activity and refreshes the final price.
            btnDiscountDec.Text = "-1";
            btnDiscountDec.Click += (_, _) =>
            {
                discount--;
                ((OperationBase)Activity).SetOperationDetailDiscount(position, discount);
                btnDiscount.Text = Percent.ToEditString(discount);
                RefreshFinalPrice(null);
            };

            btnDiscount.Text = Percent.ToEditString(discount);
            btnDiscount.Click += (_, _) =>
            {
                // For discounts the restricted direction is up: a larger discount needs
                // corrections. CheckDiscountPercent gets the value by ref, so the activity may
                // change it, and a false result leaves everything unchanged.
                NumpadDialog.Show(Context, discount, value =>
                {
                    var activity = (OperationBase)Activity;
                    if (value > discount && !allowCorrections)
                    {
                        activity.LongToast(Translator.GetString("You don't have permission to make discounts or corrections to the operation!"));
                        return;
                    }
                    if (!activity.CheckDiscountPercent(position, ref value)) return;
                    discount = value;
                    activity.SetOperationDetailDiscount(position, discount);
                    btnDiscount.Text = Percent.ToEditString(discount);
                    RefreshFinalPrice(null);
                });
            };

            btnDiscountInc.Text = "+1";
            // Raising the discount is a correction, so this button is disabled without the right.
            btnDiscountInc.Enabled = allowCorrections;
            btnDiscountInc.Click += (_, _) =>
            {
                var activity = (OperationBase)Activity;
                // The raised value goes through CheckDiscountPercent, which may adjust it or
                // reject it, before it is stored.
                var newDiscount = discount + 1;
                if (!activity.CheckDiscountPercent(position, ref newDiscount)) return;

                discount = newDiscount;
                ((OperationBase)Activity).SetOperationDetailDiscount(position, discount);
                btnDiscount.Text = Percent.ToEditString(discount);
                RefreshFinalPrice(null);
            };

            /* Final price */

            lblFinalPrice.Text = Translator.GetString("Final price:");

            // The final price is edited indirectly. A new final price is turned into a reduction
            // from the original price, and that reduction is turned into a discount percent.
            btnFinalPriceDec.Text = "-1";
            btnFinalPriceDec.Enabled = allowCorrections;
            btnFinalPriceDec.Click += (_, _) =>
            {
                var activity = (OperationBase)Activity;
                var operationDetail = activity.GetOperationDetail(position);
                // One less than the shown final price. For example, an original price of 10 with a
                // shown price of 8 gives 7, a reduction of 3, and that 3 goes to
                // CalculateDiscountPercent.
                var currentFinalPrice = GetCurrentFinalPrice() - 1;
                // Purchase lines work from the original purchase price and other lines from the
                // original sale price. This matches which price the final price button shows.
                var currentPrice = priceInVisible
                    ? operationDetail.OriginalPriceInPlusVAT - currentFinalPrice
                    : operationDetail.OriginalPriceOutPlusVAT - currentFinalPrice;

                var newDiscount = operationDetail.CalculateDiscountPercent(currentPrice);
                if (!activity.CheckDiscountPercent(position, ref newDiscount)) return;

                discount = newDiscount;
                activity.SetOperationDetailDiscount(position, discount);
                btnDiscount.Text = Percent.ToEditString(discount);
                RefreshFinalPrice(operationDetail);
            };

            // The first text comes from the activity's detail. Purchase prices are formatted with
            // PriceType.PurchaseVatIncluded so that GetCurrentFinalPrice can parse them back the
            // same way.
            var od = ((OperationBase)Activity).GetOperationDetail(position);
            btnFinalPrice.Text = Currency.ToEditString(priceInVisible ? od.PriceInPlusVAT : od.PriceOutPlusVAT, priceInVisible ? PriceType.PurchaseVatIncluded : PriceType.Default);
            btnFinalPrice.Click += (_, _) =>
            {
                // The numpad starts from the parsed shown final price. Without corrections a lower
                // value is refused.
                NumpadDialog.Show(Context, GetCurrentFinalPrice(), newValue =>
                {
                    var activity = (OperationBase)Activity;
                    if (newValue < GetCurrentFinalPrice() && !allowCorrections)
                    {
                        activity.LongToast(Translator.GetString("You don't have permission to make discounts or corrections to the operation!"));
                        return;
                    }

                    var operationDetail = activity.GetOperationDetail(position);
                    var currentPrice = priceInVisible
                        ? operationDetail.OriginalPriceInPlusVAT - newValue
                        : operationDetail.OriginalPriceOutPlusVAT - newValue;

                    // Here the per-unit reduction is multiplied by the line quantity before
                    // conversion. For example, an original of 10, an entered 8 and a quantity of 3
                    // give 6.
                    var newDiscount = operationDetail.CalculateDiscountPercent(currentPrice * operationDetail.Quantity);
                    if (!activity.CheckDiscountPercent(position, ref newDiscount)) return;

                    discount = newDiscount;
                    activity.SetOperationDetailDiscount(position, discount);
                    btnDiscount.Text = Percent.ToEditString(discount);
                    RefreshFinalPrice(operationDetail);
                });
            };

            btnFinalPriceInc.Text = "+1";
            btnFinalPriceInc.Click += (_, _) =>
            {
                var activity = (OperationBase)Activity;
                var operationDetail = activity.GetOperationDetail(position);
                // One more than the shown final price. For example 10 - (8 + 1) gives a reduction
                // of 1. The result is stored and shown directly.
                var newFinalPrice = GetCurrentFinalPrice() + 1;
                var newPrice = priceInVisible
                    ? operationDetail.OriginalPriceInPlusVAT - newFinalPrice
                    : operationDetail.OriginalPriceOutPlusVAT - newFinalPrice;

                var newDiscount = operationDetail.CalculateDiscountPercent(newPrice);

                discount = newDiscount;
                activity.SetOperationDetailDiscount(position, discount);
                btnDiscount.Text = Percent.ToEditString(discount);
                RefreshFinalPrice(operationDetail);
            };
        }
        else
        {
            // Without a discount section, the discount and final price rows are both removed.
            // RefreshFinalPrice then returns at once because its button is no longer visible.
            lblDiscount.Visibility = ViewStates.Gone;
            btnDiscount.Visibility = ViewStates.Gone;
            btnDiscountDec.Visibility = ViewStates.Gone;
            btnDiscountInc.Visibility = ViewStates.Gone;
            lblDiscountSpacer.Visibility = ViewStates.Gone;
            lblFinalPrice.Visibility = ViewStates.Gone;
            btnFinalPrice.Visibility = ViewStates.Gone;
            btnFinalPriceDec.Visibility = ViewStates.Gone;
            btnFinalPriceInc.Visibility = ViewStates.Gone;
            lblFinalPriceSpacer.Visibility = ViewStates.Gone;
        }
    }

    /// <summary>
    /// Reads the value back from the button text. It therefore depends on RefreshFinalPrice or the
    /// initial setup having written the current price there.
    /// </summary>
    private double GetCurrentFinalPrice()
    {
        return Currency.ParseExpression(btnFinalPrice.Text, priceInVisible ? PriceType.PurchaseVatIncluded : PriceType.Default);
    }

    /// <summary>
    /// Does nothing when the final price row is hidden. Callers that already hold the detail pass
    /// it in, and null means it is fetched from the activity.
    /// </summary>
    private void RefreshFinalPrice(OperationDetail detail)
    {
        if (btnFinalPrice.Visibility != ViewStates.Visible)
            return;

        detail ??= ((OperationBase)Activity).GetOperationDetail(position);

        btnFinalPrice.Text = Currency.ToEditString(priceInVisible ? detail.PriceInPlusVAT : detail.PriceOutPlusVAT);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The layout is inflated and its widgets are linked to this fragment's fields before
        // OnViewStateRestored uses them.
        var layout = inflater.Inflate(Resource.Layout.operation_detail_info_fragment, container, false);
        layout.LinkWidgets(this);
        return layout;
    }

    /// <summary>
    /// Opens the same dialog as tapping the modifiers button. It does this only for sale lines.
    /// </summary>
    public void EditModifiers()
    {
        if (noteVisible)
            BtnModificatorsValueClick(null, null);
    }

    private void BtnModificatorsValueClick(object sender, EventArgs e)
    {
        var activity = (OperationBase)Activity;
        // The cast gives null for details that are not restaurant order details. These get the
        // default modifier list.
        var operationDetail = activity.GetOperationDetail(position) as RestaurantOrderDetail;

        ApplicationDomain.InvokeBackgroundAction(() =>
        {
            // Load all Item modifiers
            modifiers.Clear();

            // A null detail is treated as having no modifier classes.
            var modifierClasses = operationDetail != null ? operationDetail.GetAllModifierClasses() : new ItemsTag[0];
            if (modifierClasses.Length > 0)
            {
                // Add item modifiers grouped by item modifier classes
                foreach (var modifierClass in modifierClasses)
                {
                    // A divider entry goes between classes. For example, classes A and B give A's
                    // modifiers, then (null, null), then B's modifiers.
                    if (modifiers.Count > 0)
                        modifiers.Add(new(null, null));
                    var itemModifiers = operationDetail.GetModifiers(modifierClass.Id);
                    modifiers.AddRange(itemModifiers.Select(i => new ObjectsContainer<ItemsTag, Item>(modifierClass, i)));
                }
            }
            else
            {
                // Add default modifiers
                var allModifiers = ItemModifier.GetAll().ToList();
                // Default modifiers are wrapped in a new Item carrying only the name, with no
                // class, so they have no selection limit.
                modifiers.AddRange(allModifiers.Select(i => new ObjectsContainer<ItemsTag, Item>(null, new Item { Name = i.Name })));
            }

            modifiers.Add(new(null, null)); // add custom note

            // Split comma separated modifiers, we will compare them by name
            var selectedStrings = (note ?? string.Empty).Split(',').ToList();

            // Show dialog on UI thread
            activity.RunOnUiThread(() =>
            {
                // Fill displayed dialog to new layout
                var mainLayout = new LinearLayout(activity) { Orientation = Orientation.Vertical };

                // Rebuilt in the same order as modifiers, so that the Tag index i finds both the
                // entry and its checkbox.
                modifierCheckBoxes.Clear();
                for (int i = 0; i < modifiers.Count; i++)
                {
                    var modifier = modifiers[i];
                    // A divider becomes a 1-pixel line with 5-pixel margins. A null placeholder
                    // keeps modifierCheckBoxes aligned by index.
                    if (modifier.Value2 == null)
                    {
                        // A width of -1 means match parent.
                        var lps = new LinearLayout.LayoutParams(-1, activity.ToPixels(1));
                        var marginLeftRight = activity.ToPixels(5);
                        lps.SetMargins(marginLeftRight, marginLeftRight, marginLeftRight, marginLeftRight);

                        var divider = activity.LayoutInflater.Inflate(Resource.Layout.horizontal_line_divider, null);
                        divider.LayoutParameters = lps;
                        mainLayout.AddView(divider);
                        modifierCheckBoxes.Add(null);
                        continue;
                    }

                    // Matching is by exact name against the note's comma pieces. For example, the
                    // note "Salt,Extra cheese" checks the boxes named "Salt" and "Extra cheese".
                    var member = modifier.Value2.Name;
                    var checkBox = new CheckBox(activity) { Text = member, Tag = i };
                    checkBox.Checked = selectedStrings.Contains(member);
                    checkBox.CheckedChange += ModifierCheckedChange;
                    mainLayout.AddView(checkBox);
                    modifierCheckBoxes.Add(checkBox);
                    // The unmatched strings are put back into the note box, joined by commas.
                    selectedStrings.Remove(member);
                }

                // For example, the note "Salt,no ice" where only Salt is a modifier leaves "no
                // ice" in this box. An empty note splits into one empty string, which joins back
                // to an empty text.
                modifierEditText = new EditText(activity)
                {
                    Text = selectedStrings.Count > 0 ? string.Join(",", selectedStrings) : string.Empty,
                    Hint = Translator.GetString("Add note...")
                };
                mainLayout.AddView(modifierEditText);
                // -1 by -1 makes the scroll view fill the dialog.
                var scrollView = new ScrollView(activity) { LayoutParameters = new ViewGroup.LayoutParams(-1, -1) };
                scrollView.AddView(mainLayout);

                // OK rebuilds the note from the dialog, and Cancel discards the changes. The
                // dialog is kept in a field so that ModifierCheckedChange can dismiss it.
                modifiersDialog = new AlertDialog.Builder(Activity)
                    .SetTitle(Translator.GetString("Modifiers"))
                    .SetView(scrollView)
                    .SetPositiveButton(Translator.GetString("OK"), (o, args) => ApplyModifierSelections(activity))
                    .SetNegativeButton(Translator.GetString("Cancel"), (o, args) => { })
                    .Show();
            });
        }, null, 500, true);
    }

    /// <summary>
    /// Builds the note from the checked boxes in list order, skipping the null divider
    /// placeholders. The note box text is then added, and the result goes to the button, the
    /// activity and the close call, in that order.
    /// </summary>
    private void ApplyModifierSelections(OperationBase activity)
    {
        // JOIN BY COMMA ALL CHECKED ITEMS
        note = string.Join(",", modifierCheckBoxes.Where(cb => cb != null && cb.Checked).Select(cb => cb.Text));
        // VALIDATE EditText WITH ADDITIONAL MODIFICATORS
        var val = modifierEditText?.Text.FilterEmojis();
        // Text that is blank after FilterEmojis adds nothing to the note.
        if (!string.IsNullOrWhiteSpace(val))
        {
            // The comma goes in only after checked names. For example "Salt" plus "no ice" gives
            // "Salt,no ice", while the text alone gives "no ice".
            if (!string.IsNullOrWhiteSpace(note))
                note += ",";
            note += modifierEditText.Text.Trim();
        }

        SetModifiersValue();
        activity.SetOperationDetailModifiers(position, note);
        activity.CloseOperationDetailInfo();
    }

    /// <summary>
    /// Limits selectable options to MaxSelected value
    /// </summary>
    private void ModifierCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
        // Only checking can go over a limit, so unchecking returns at once. This also stops the
        // Checked = false calls below from running the logic again.
        if (!e.IsChecked) return;

        var checkBox = (CheckBox) sender!;
        // The Tag is the index into modifiers and modifierCheckBoxes.
        var i = (int) checkBox.Tag;
        var modifierClass = modifiers[i];
        // Default modifiers and classes without MaxSelected have no limit.
        if (modifierClass?.Value1?.MaxSelected == null) return;

        // Counts the checked boxes in this class, including the one just checked. Divider entries
        // have a null Value1 and never match a non-null class, so their null placeholders are not
        // cast.
        var checkedCnt = modifiers.Where((t, i) => t.Value1 == modifierClass.Value1 && ((CheckBox)modifierCheckBoxes[i]).Checked).Count();

        var maxSelected = modifierClass.Value1.MaxSelected.Value;
        // Going over a limit of one acts like a radio group: the other boxes in the class are
        // cleared and the new one stays. For a larger limit the new box is unchecked, so with a
        // maximum of 2, a third check is undone.
        if (maxSelected < checkedCnt)
        {
            if (Number.IsEqualTo(maxSelected, 1))
            {
                // Uncheck all checkboxes, because modifierClass.MaxSelected == 1
                for (var j = 0; j < modifiers.Count; j++)
                    if (modifiers[j].Value1 == modifierClass.Value1 && modifierCheckBoxes[j] != checkBox && modifierCheckBoxes[j] != null)
                        modifierCheckBoxes[j].Checked = false;
            }
            else
            {
                ComponentHelper.LongToast(Activity, $"Maximum {maxSelected} modifiers can be selected!");
                // Unchecking raises CheckedChange again with IsChecked false, which returns at the
                // first line.
                checkBox.Checked = false;
            }
        }
        else if (Number.IsEqualTo(maxSelected, checkedCnt))
        {
            // Quick exit: no need to go through other modifiers, so exit
            // Conditions: maxSelected == checkedCnt && maxSelected == 1
            if (!Number.IsEqualTo(maxSelected, 1)) return;

            // Check if this is the only item modifier (not a combination of multiple item modifiers!)
            if (modifiers.Select(m => m.Value1).ToList().Distinct().Count() != 1) return;

            // Closes the dialog and applies the selection as if OK had been pressed.
            modifiersDialog.Dismiss();
            ApplyModifierSelections((OperationBase)Activity);
        }
    }

    /// <summary>
    /// Adds a space after each comma and drops empty pieces for display only. For example "Salt,,no
    /// ice" is shown as "Salt, no ice".
    /// </summary>
    private void SetModifiersValue()
    {
        btnModificatorsValue.Text = string.IsNullOrWhiteSpace(note)
            ? Translator.GetString("No modifiers")
            : String.Join(", ", note.Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>
    /// Loads the item's unit options on a background thread and then shows them as radio buttons on
    /// the UI thread. It returns without a dialog when the item is missing or has no add-on units.
    /// </summary>
    private void BtnMeasUnitsValueClick(object sender, EventArgs e)
    {
        var activity = (OperationBase)Activity;
        var operationDetail = activity.GetOperationDetail(position);

        ApplicationDomain.InvokeBackgroundAction(() =>
        {
            var item = Item.Cache.GetById(operationDetail.ItemId);
            if (item == null || !item.HasAddonUnitItems) return;

            // Init measurement unit items on BG thread
            measUnitItems = Item.GetAllByParentId(item.Id).Where(i => i.IsAddonUnitItem).ToList();
            // An item flagged with add-on units but with none found opens no dialog.
            if (measUnitItems.Count == 0) return;

            // With the base item at index 0, the first option shows its unit alone. The others
            // read like "box = 12 pcs", built from MUnit, MUnitRatio and the base unit.
            measUnitItems.Insert(0, item); // add this item

            // Show dialog on UI thread
            activity.RunOnUiThread(() =>
            {
                var mainLayout = new RadioGroup(activity) { Orientation = Orientation.Vertical };
                measUnitRadioButtons.Clear();
                for (int i = 0; i < measUnitItems.Count; i++)
                {
                    var mi = measUnitItems[i];
                    var rn = new RadioButton(activity)
                    {
                        Text = i == 0
                            ? mi.MUnit // This item
                            : $"{mi.MUnit} = {mi.MUnitRatio} {item.MUnit}",
                        Tag = i,
                        Checked = mi.MUnit == operationDetail.MUnitName
                    };
                    rn.CheckedChange += MeasUnitCheckedChange;
                    mainLayout.AddView(rn);
                    measUnitRadioButtons.Add(rn);
                }

                var scrollView = new ScrollView(activity) { LayoutParameters = new ViewGroup.LayoutParams(-1, -1) };
                scrollView.AddView(mainLayout);

                // OK applies the checked unit, and Cancel leaves the line unchanged.
                new AlertDialog.Builder(Activity)
                    .SetTitle(Translator.GetString("Measurement Unit"))
                    .SetView(scrollView)
                    .SetPositiveButton(Translator.GetString("OK"), (o, args) => ApplyMeasUnitSelections(activity))
                    .SetNegativeButton(Translator.GetString("Cancel"), (o, args) => { })
                    .Show();
            });
        }, null, 500, true);
    }

    private void ApplyMeasUnitSelections(OperationBase activity)
    {
        // Find checked radio button
        var rb = measUnitRadioButtons.FirstOrDefault(rbn => rbn != null && rbn.Checked);
        // With nothing checked, OK changes nothing and the panel stays open.
        if (rb == null) return;

        // The radio button's Tag selects the item whose unit the line switches to. The item is
        // passed whole to SetOperationDetailMeasUnit.
        var item = measUnitItems[(int)rb.Tag!];
        btnMeasUnit.Text = item.MUnit;

        activity.SetOperationDetailMeasUnit(position, item);
        activity.CloseOperationDetailInfo();
    }

    /// <summary>
    /// Keeps a single unit checked by clearing every other radio button by index. Their own
    /// handlers then return at once, because IsChecked is false.
    /// </summary>
    private void MeasUnitCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
        if (!e.IsChecked) return;

        var radioButton = (RadioButton)sender!;
        var i = (int)radioButton.Tag!;
        for (int j = 0; j < measUnitItems.Count; j++)
        {
            if (j != i)
                measUnitRadioButtons[j].Checked = false;
        }
    }

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
        inflater.Inflate(Resource.Menu.operation_detail_info_options, menu);

        // Rename menu items to translated values
        menu.FindItem(Resource.Id.ooi_close).SetTitle(Translator.GetString("Close"));

        base.OnCreateOptionsMenu(menu, inflater);
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        int id = item.ItemId;

        switch (id)
        {
            // Close hands control to the activity, which closes this panel. Any other menu item
            // goes to the base class.
            case Resource.Id.ooi_close:
                ((OperationBase)Activity).CloseOperationDetailInfo();
                return true;
        }
        return base.OnOptionsItemSelected(item);
    }
}
