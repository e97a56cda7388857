using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.App
{
    /// <summary>The master data jobs (items, partners, locations, users, VAT groups, payment types) run from the drawer after login.</summary>
    public class MasterDataJobTests
    {

        /// <summary>What the host printed from the last <paramref name="command"/> on (up to the next <paramref name="until"/>).</summary>

        [Fact]
        public void ItemsAreCreatedWithVatGroupPricesAndBarcodeEditedAndDeletedAndAnEmptyNameIsRefused()
        {
            string data = AppHost.Shop();
            // The VAT group is made first so that spnVATGroup 1 can pick it. Pear is first saved
            // without a name, which gives the refusal, and is then named. Plum is deleted from the
            // list afterwards.
            string output = AppHost.LoggedIn(data, "until OperationSale\nitem left_drawer 10\nuntil ChooseEditVATGroups\nclick btnFab\nuntil EditNewVATGroup\ntype txtName Standard\nselect spnCode 1\ntype txtValue 20\nmenu mnuSave\nuntil ChooseEditVATGroups\n" +
                "item left_drawer 9\nuntil ChooseEditItems\nwait 1000\n" +
                "click btnFab\nuntil EditNewItem\ntype txtCode A1\ntype txtName Apple\ntype txtBarCode1 4600000000011\ntype txtMesUnit pcs\nselect spnVATGroup 1\ntype txtRegularPrice 2.50\nmenu Save\nuntil ChooseEditItems\nwait 1000\n" +
                "click btnFab\nuntil EditNewItem\ntype txtCode P1\ntype txtMesUnit kg\nmenu Save\nwait 500\ndialog positive\ntype txtName Pear\ntype txtRegularPrice 3.20\nmenu Save\nuntil ChooseEditItems\nwait 1000\n" +
                "click btnFab\nuntil EditNewItem\ntype txtCode U1\ntype txtName Plum\ntype txtMesUnit kg\nmenu Save\nuntil ChooseEditItems\nwait 1000\n" +
                "item livBaseList 0\nuntil EditNewItem\ntype txtRegularPrice 2.75\ntype txtTradePrice 1.10\nmenu Save\nuntil ChooseEditItems\nwait 1000\n" +
                "longitem livBaseList 3\ndialog 1\ndialog positive\nwait 1500\nscreen");

            Assert.Contains("message: \"Name is empty\"", output);
            string list = AppHost.After(output, "screen");
            // prices include VAT by default (VATIncluded), so the list shows the price as typed
            Assert.Contains("text1 \"Apple\" | text2 \"A1\" | text3 \"0 x 2.75\"", list);
            Assert.Contains("text1 \"Pear\" | text2 \"P1\" | text3 \"0 x 3.20\"", list);
            Assert.DoesNotContain("Plum", list);
            // goods also holds an item with an empty code, so the filter leaves only Apple and
            // Pear.
            Assert.Equal(2L, AppHost.Scalar(data, "SELECT COUNT(*) FROM goods WHERE ItemCode <> ''"));
            Assert.Equal("4600000000011|pcs|1.1|2.75|Standard", AppHost.Scalar(data, "SELECT ItemBarcode1 || '|' || ItemMeasUnit || '|' || ItemTradePrice || '|' || ItemRegularPrice || '|' || VATGroupName " +
                "FROM goods JOIN VATGroups ON ItemVatGroupId = VATGroupId WHERE ItemCode = 'A1'"));
        }

        [Fact]
        public void VatGroupsAreCreatedAndEditedAndADuplicateCodeIsRefused()
        {
            string data = AppHost.Shop();
            // Reduced first takes code 1, the same as Standard (B), and is refused. Code 2 then
            // gives it C. Its value is later edited from 9 to 10.
            string output = AppHost.LoggedIn(data, "until OperationSale\nitem left_drawer 10\nuntil ChooseEditVATGroups\n" +
                "click btnFab\nuntil EditNewVATGroup\ntype txtName Standard\nselect spnCode 1\ntype txtValue 20\nmenu mnuSave\nuntil ChooseEditVATGroups\nwait 1000\n" +
                "click btnFab\nuntil EditNewVATGroup\ntype txtName Reduced\nselect spnCode 1\ntype txtValue 9\nmenu mnuSave\nwait 500\nselect spnCode 2\nmenu mnuSave\nuntil ChooseEditVATGroups\nwait 1000\n" +
                "item livBaseList 1\nuntil EditNewVATGroup\ntype txtValue 10\nmenu mnuSave\nuntil ChooseEditVATGroups\nwait 1000\nscreen");

            Assert.Contains("toast: \"VAT group code B is already in use\"", output);
            string list = AppHost.After(output, "screen");
            Assert.Contains("textView1 \"Reduced\" | textView3 \"10%\"", list);
            Assert.Contains("textView1 \"Standard\" | textView3 \"20%\"", list);
            // VATGroupId > 1 leaves out the group the new database starts with. The values come
            // back as reals, so 20 reads as 20.0.
            Assert.Equal("B|20.0;C|10.0", AppHost.Scalar(data, "SELECT group_concat(VATGroupCode || '|' || VATGroupValue, ';') FROM (SELECT * FROM VATGroups WHERE VATGroupId > 1 ORDER BY VATGroupCode)"));
        }

        [Fact]
        public void UsersAreCreatedAndEditedAndTheNewUserLogsInAfterAWrongPassword()
        {
            string data = AppHost.Shop();
            // The second Anna is refused and renamed Boris. Drawer item 18 returns to the login
            // screen, where user 1 first gives the wrong password 56 and then 55.
            string output = AppHost.LoggedIn(data, "until OperationSale\nitem left_drawer 11\nuntil ChooseEditUsers\n" +
                "click btnFab\nuntil EditNewUser\ntype txtName Anna\ntype txtCode U1\ntype txtPassword1 1234\ntype txtPassword2 1234\nmenu menu_save\nuntil ChooseEditUsers\nwait 1000\n" +
                "click btnFab\nuntil EditNewUser\ntype txtName Anna\ntype txtPassword1 55\ntype txtPassword2 55\nmenu menu_save\nwait 500\ndialog negative\ntype txtName Boris\nmenu menu_save\nuntil ChooseEditUsers\nwait 1000\n" +
                "item livBaseList 1\nuntil EditNewUser\ntype txtDisplayName \"Boris B.\"\nmenu menu_save\nuntil ChooseEditUsers\nwait 1000\nscreen\n" +
                "item left_drawer 18\nuntil Login\nselect spnLOGUser 1\ntype txtLOGPassword 56\nclick btnLOGLogin\nwait 2000\ntype txtLOGPassword 55\nclick btnLOGLogin\nwait 3000");

            Assert.Contains("message: \"User Anna already exists\"", output);
            string users = AppHost.After(output, "screen");
            Assert.Contains("textView1 \"Anna\" | textView2 \"Owner\"", users);
            Assert.Contains("textView1 \"Boris\" | textView2 \"Operator\"", users);
            // Only the output between the two password attempts is searched, so the toast must
            // belong to the wrong one.
            Assert.Contains("toast: \"Invalid user name or password!\"", AppHost.After(output, "type txtLOGPassword 56", "type txtLOGPassword 55"));
            Assert.Equal("Boris B.|0", AppHost.Scalar(data, "SELECT UserName2 || '|' || UserLevel FROM Users WHERE UserName = 'Boris'"));
            // Each log message is cut after its first full stop. Sorted by AppLogId, this shows
            // the failed login before the successful one.
            Assert.Equal("Login failed.;Successful login.", AppHost.Scalar(data, "SELECT group_concat(substr(AppLogMessage, 1, instr(AppLogMessage, '.')), ';') FROM (SELECT * FROM ApplicationLog " +
                "WHERE AppLogUserId = (SELECT UserId FROM Users WHERE UserName = 'Boris') ORDER BY AppLogId)"));
        }

        [Fact]
        public void PartnersAreCreatedAndEditedFromThePartnerListAndAnEmptyNameIsRefused()
        {
            string data = AppHost.Shop();
            // C2 is first saved without a name, which gives the refusal. C1's city is then edited
            // from Sofia to Plovdiv.
            string output = AppHost.LoggedIn(data, "until OperationSale\nwait 1000\nclick btnOrderCustomer\nuntil ChooseEditPartners\nwait 1500\nclick FloatingActionButton\nwait 1500\nclick FloatingActionButton\nuntil EditNewPartner\n" +
                "type txtName \"Acme Ltd\"\ntype txtCode C1\ntype txtCity Sofia\ntype txtTelephone 555-0101\nmenu muSave\nuntil ChooseEditPartners\nwait 1000\n" +
                "click FloatingActionButton\nuntil EditNewPartner\ntype txtCode C2\nmenu muSave\nwait 500\ntype txtName \"Beta Trade\"\ntype txtTaxNo BG123456789\nselect spnPartnerPriceGroup 1\nmenu muSave\nuntil ChooseEditPartners\nwait 1000\n" +
                "longitem android:list 0\ndialog 0\nuntil EditNewPartner\ntype txtCity Plovdiv\nmenu muSave\nuntil ChooseEditPartners\nwait 1000\nscreen");

            Assert.Contains("toast: \"Name is empty\"", output);
            string list = AppHost.After(output, "screen");
            Assert.Contains("textView1 \"Acme Ltd\" | textView1Right \"C1\" | textView2 \"Plovdiv\" | textView2Right \"555-0101\"", list);
            Assert.Contains("textView1 \"Beta Trade\" | textView1Right \"C2\"", list);
            // COALESCE(NULLIF(city, ''), tax number) gives the city when one is set and the tax
            // number otherwise. C1 keeps price group 1; spnPartnerPriceGroup 1 gave C2 group 2.
            // PartnerId > 1 leaves out the first partner.
            Assert.Equal("C1|Plovdiv|1;C2|BG123456789|2", AppHost.Scalar(data, "SELECT group_concat(PartnerCode || '|' || COALESCE(NULLIF(PartnerCity, ''), PartnerTaxNumber) || '|' || PartnerPriceGroup, ';') " +
                "FROM (SELECT * FROM Partners WHERE PartnerId > 1 ORDER BY PartnerCode)"));
        }

        [Fact]
        public void LocationsAreCreatedAndEditedFromTheLocationListAndADuplicateNameIsQuestioned()
        {
            string data = AppHost.Shop();
            // Locations are opened from the new-user form. The second Warehouse is questioned, the
            // answer is no, and it is renamed "Shop 2".
            string output = AppHost.LoggedIn(data, "until OperationSale\nitem left_drawer 11\nuntil ChooseEditUsers\nwait 1000\nclick btnFab\nuntil EditNewUser\nclick btnLocation\nuntil ChooseEditLocations\nwait 1000\n" +
                "click FloatingActionButton\nuntil EditNewLocation\ntype txtLocationName Warehouse\ntype txtLocationCode W1\nmenu muSave\nuntil ChooseEditLocations\nwait 1000\n" +
                "click FloatingActionButton\nuntil EditNewLocation\ntype txtLocationName Warehouse\ntype txtLocationCode S2\nselect spnLocationPriceGroup 1\nmenu muSave\nwait 500\n" +
                "dialog negative\ntype txtLocationName \"Shop 2\"\nmenu muSave\nuntil ChooseEditLocations\nwait 1000\n" +
                "longitem android:list 2\ndialog 0\nuntil EditNewLocation\ntype txtLocationDisplayName \"Main warehouse\"\nmenu muSave\nuntil ChooseEditLocations\nwait 1000\nscreen");

            Assert.Contains("message: \"Location Warehouse already exists\"", output);
            string list = AppHost.After(output, "screen");
            Assert.Contains("label \"Shop 2\"", list);
            Assert.Contains("label \"Warehouse\"", list);
            // ID > 1 leaves out the first location. S2's price group 2 comes from
            // spnLocationPriceGroup 1; W1 keeps 1.
            Assert.Equal("S2|Shop 2|2;W1|Main warehouse|1", AppHost.Scalar(data, "SELECT group_concat(LocationCode || '|' || LocationName2 || '|' || LocationPriceGroup, ';') " +
                "FROM (SELECT * FROM objects WHERE ID > 1 ORDER BY LocationCode)"));
        }

        [Fact]
        public void PaymentTypesAreCreatedAndEditedFromSettingsAndADuplicateCodeIsRefused()
        {
            string data = AppHost.Shop();
            // The voucher is first given P2, which Card already uses. After the refusal it gets P3
            // and is then renamed "Gift voucher".
            string output = AppHost.LoggedIn(data, "until OperationSale\nitem left_drawer 14\nuntil Settings\nclick lblPaymentTypes\nuntil ChooseEditPaymentTypes\nwait 1000\n" +
                "click btnFab\nuntil EditNewPaymentType\ntype txtName Card\ntype txtCode P2\nselect spnType 2\nmenu mnuDone\nuntil ChooseEditPaymentTypes\nwait 1000\n" +
                "click btnFab\nuntil EditNewPaymentType\ntype txtName Voucher\ntype txtCode P2\nselect spnType 3\nmenu mnuDone\nwait 1500\ntype txtCode P3\nmenu mnuDone\nuntil ChooseEditPaymentTypes\nwait 1000\n" +
                "item livBaseList 3\nuntil EditNewPaymentType\ntype txtName \"Gift voucher\"\ncheck chkPrintCashReceiptByDefault\nmenu mnuDone\nuntil ChooseEditPaymentTypes\nwait 1000\nscreen");

            Assert.Contains("toast: \"Payment type code P2 is already in use\"", output);
            string list = AppHost.After(output, "screen");
            Assert.Contains("title \"Card\"", list);
            Assert.Contains("title \"Gift voucher\"", list);
            // The Advance Payment row has an empty code, so it sorts first. The type picked at
            // index 2 is stored as 2 and the one at index 3 as 7.
            Assert.Equal("|Advance Payment|14|1;P2|Card|2|1;P3|Gift voucher|7|0", AppHost.Scalar(data, "SELECT group_concat(PaymentTypeCode || '|' || PaymentType_Name || '|' || PaymentType_Type || '|' || PaymentTypePrintCashReceiptByDefault, ';') " +
                "FROM (SELECT * FROM PaymentTypes WHERE PaymentTypeId > 1 ORDER BY PaymentTypeCode)"));
        }

        [Fact]
        public void AnItemMadeFromTheSaleGridIsPlacedOnTheGridAndSold()
        {
            string data = AppHost.Shop();
            // A long click on grid button 2 opens the item list to make Milk. Picking list item 1
            // puts Milk on that button, and clicking the button sells it.
            string output = AppHost.LoggedIn(data, "until OperationSale\nwait 2000\n" +
                "longclick Button:2\ndialog 0\nuntil ChooseEditItems\nclick btnFab\nuntil EditNewItem\ntype txtCode M1\ntype txtName Milk\ntype txtMesUnit l\ntype txtRegularPrice 1.80\nmenu Save\nuntil ChooseEditItems\nwait 1000\n" +
                "item livBaseList 1\nuntil OperationSale\nwait 1000\nclick \"Milk\\n1.80\"\nwait 1500\nscreen");

            string sale = AppHost.After(output, "screen");
            Assert.Contains("== LanviTia.Activities.OperationSale", sale);
            Assert.Contains("- Button \"Milk\\n1.80\"", sale);
            Assert.Contains("text1 \"Milk\" | text3 \"1.80\"", sale);
            // The price typed as 1.80 reads back as 1.8 from SQLite.
            Assert.Equal("M1|l|1.8", AppHost.Scalar(data, "SELECT ItemCode || '|' || ItemMeasUnit || '|' || ItemRegularPrice FROM goods WHERE ItemName = 'Milk'"));
        }
    }
}
