using System;
using Warehouse.Data;
using Xunit;

namespace Tests.App
{
    /// <summary>Debts settled on the payments screen, and the rs.ge waybill after a sale, run through the app from the login of a new shop.</summary>
    public class WaybillDebtJobTests
    {
        /// <summary>A purchase of the blank database's item "Default" at 10.00, saved unpaid (the purchase asks for no payment).</summary>
        const string UnpaidPurchase = "item left_drawer 1\nwait 2500\nitem android:list 0\nwait 2500\nitem android:list 0\nwait 2500\n" +
            "click \"Default\\n0.00\"\nwait 1000\nitem listViewOrder 0\nwait 1500\nclick btnPriceIn\nwait 1000\nclick btnNumpad1\nclick btnNumpad0\ndialog positive\nwait 1000\n" +
            "menu btnFinish\nwait 3000\n";

        [Fact]
        public void APurchasesDebtIsPaidInPartThenSettledOnThePaymentsScreen ()
        {
            string data = AppHost.Shop ();
            // Payments, showing the documents not fully paid; the purchase's row, 4 paid; the row again, the rest paid.
            string output = AppHost.LoggedIn ( data, UnpaidPurchase + "item left_drawer 13\nwait 3000\nclick \"AllEntities\"\nwait 1000\ndialog 1\nwait 2500\n" +
                "item livBaseList 0\nwait 2500\nclick btnNumpad4\ndialog positive\nwait 4000\nitem livBaseList 0\nwait 2500\ndialog positive\nwait 4000" );

            string owed = AppHost.After ( output, "dialog 1", "click btnNumpad4" );
            Assert.Contains ( "[0] textView1 \"Default\" | textView2 \"-10.00\"", owed );
            Assert.Contains ( "-- dialog \"Total: 10.00\" --", owed );
            Assert.Contains ( "-- dialog \"Total: 6.00\" --", AppHost.After ( output, "item livBaseList 0" ) );
            Assert.Contains ( "livBaseList ListView (0 rows)", AppHost.After ( output, "wait 4000" ) );
            string payments = "FROM Payments WHERE PaymentOperationType = " + (int) OperationType.Purchase + " AND PaymentMode = ";
            Assert.Equal ( -10.0, Convert.ToDouble ( AppHost.Scalar ( data, "SELECT SUM(PaymentQuantity * PaymentSign) " + payments + (int) PaymentMode.Due ) ) );
            Assert.Equal ( "4.0|-1,6.0|-1", AppHost.Scalar ( data, "SELECT GROUP_CONCAT(PaymentQuantity || '|' || PaymentSign) " + payments + (int) PaymentMode.Paid ) );
        }
    }
}
