using System;
using System.Linq;
using Warehouse.AdvancedOperations.HotelLink;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Xunit;

namespace Tests.Payments
{
    /// <summary>
    /// A sale charged to a hotel room on each hotel system's stand-in: the reservation found, then the charge posted once the
    /// payment is saved. The tests begin behind the Pro licence check: the processor is called directly with a reservation
    /// chooser that stands in for the Android one.
    /// </summary>
    [Collection("Database")]
    public class HotelLinkTests : IClassFixture<PaymentStandInFixture>
    {
        private const long RoomChargeTypeId = 4;
        private readonly PaymentStandInFixture standIn;
        private readonly ReservationChooser chooser = new ReservationChooser();

        public HotelLinkTests(PaymentStandInFixture standIn)
        {
            this.standIn = standIn;
            HotelLinkUIController.Controller = chooser;
        }

        /// <summary>Charges a sale of 2 (or the given quantity) x 6.50 on one line (or on each of the given number of lines) to the
        /// reservation the search finds and returns what the stand-in logged.</summary>
        private string ChargeSale(HotelLinkType type, HotelReservationSearchType searchType, string searchTerm, Action<HotelLinkConfig> settings, double quantity = 2, int lines = 1)
        {
            // The hotel link's settings, as its settings page saves them: bills sent to the hotel system for the room charge payment type.
            HotelLinkConfig config = HotelLinkConfig.Addin;
            config.SendBillsEnabled = true;
            config.Type = type;
            config.PaymentTypeIds = new[] { RoomChargeTypeId };
            config.ReceiptCopies = 0;
            settings(config);
            chooser.SearchType = searchType;
            chooser.SearchTerm = searchTerm;
            BusinessDomain.ReinitializePaymentProcessors();

            var group = new ItemsGroup { Name = "Kitchen" };
            group.CommitChanges();
            Item item = new Item { Name = "Dinner", GroupId = group.Id, RetailPrice = 6.5, WholesalePrice = 6.5, MUnit = "pcs" }.CommitChanges();
            var purchase = new Purchase { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id };
            purchase.AddNewDetail().ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
            purchase.Details[0].Quantity = quantity * lines;
            purchase.Commit();
            var sale = new Sale { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id, LoggedInUserId = BusinessDomain.LoggedInUser.Id };
            for (int i = 0; i < lines; i++)
            {
                SaleDetail detail = sale.AddNewDetail();
                detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
                detail.Quantity = quantity;
            }
            var payment = new Payment(sale, RoomChargeTypeId, PaymentMode.Paid) { Quantity = sale.TotalPlusVAT };
            sale.Payments.Add(payment);

            try
            {
                // As the sale screen saves a paid sale: the payment goes to the processors, then the sale and its payment are saved.
                return standIn.Logged(() =>
                {
                    Assert.True(BusinessDomain.OnPaymentProcessed(payment));
                    Assert.Equal("101", sale.GetStringPropertyValue("HotelReservationRoom"));
                    BusinessDomain.DeviceManager.FinalizeOperation(new FinalizeOperationOptions
                    { Action = FinalizeAction.SaveToSales, Sale = sale, FinalPayments = new BindList<Payment> { payment }, PrimaryPaymentTypeId = RoomChargeTypeId });
                    Assert.StartsWith("HLCOMP:", Payment.GetForOperation(sale, PaymentMode.Paid).Single().TransactionNumber);
                });
            }
            finally
            {
                config.SendBillsEnabled = false;
                BusinessDomain.ReinitializePaymentProcessors();
            }
        }

        [Fact]
        public void MewsFindsTheGuestAndPostsTheOrder()
        {
            string logged = ChargeSale(HotelLinkType.MewsSystemsConnectorApi, HotelReservationSearchType.Guest, "Petrova", c =>
            {
                c.MewsServerUrl = "http://127.0.0.1:" + standIn.Ports["http"];
                c.AccessSecret = "token";
                c.ServiceId = "6b6a3c2e-0000-4000-8000-000000000001";
            });

            Assert.Contains("of 13.00 on room 101 (Ana Petrova)", logged);
        }

        [Fact]
        public void MewsChargesAWeighedQuantityInFull()
        {
            string logged = ChargeSale(HotelLinkType.MewsSystemsConnectorApi, HotelReservationSearchType.Guest, "Petrova", c =>
            {
                c.MewsServerUrl = "http://127.0.0.1:" + standIn.Ports["http"];
                c.AccessSecret = "token";
                c.ServiceId = "6b6a3c2e-0000-4000-8000-000000000001";
            }, 1.5);

            Assert.Contains("of 9.75 on room 101 (Ana Petrova)", logged);
        }

        [Fact]
        public void ClockPmsPlusFindsTheRoomAndPostsTheCharge()
        {
            string logged = ChargeSale(HotelLinkType.ClockPMSPlus, HotelReservationSearchType.Room, "101", c =>
            {
                c.Server = "http://127.0.0.1:" + standIn.Ports["http"] + "/base_api/1/1";
                c.AccessKey = "user";
                c.AccessSecret = "password";
                // The settings' item group to accounting category mapping: every group to the hotel's charge template 1.
                AccountingCategoryItemMap map = new HotelLinkClockPMSPlusProcessor().GetAccountingCategoriesMap(out CustomConfig mapConfig);
                map.DefaultAccountingCategory = "1";
                mapConfig.SetJsonData(map);
                mapConfig.CommitChanges();
            });

            Assert.Contains("of 13.00 on room 101 (Ana Petrova)", logged);
        }

        [Fact]
        public void ProtelFindsTheRoomAndClosesTheInvoice()
        {
            string logged = ChargeSale(HotelLinkType.ProtelApi, HotelReservationSearchType.Room, "101", c =>
            {
                c.Server = "127.0.0.1";
                c.Port = standIn.Ports["protel"];
            });

            Assert.Contains("of 13.00 on room 101 (Ana Petrova)", logged);
        }

        [Fact]
        public void FidelioFindsTheRoomAndPostsTheCharge()
        {
            string logged = ChargeSale(HotelLinkType.FidelioOperaM87, HotelReservationSearchType.Room, "101", c =>
            {
                c.Server = "127.0.0.1";
                c.Port = standIn.Ports["fidelio"];
            });

            Assert.Contains("of 13.00 on room 101 (Ana Petrova)", logged);
        }

        [Fact]
        public void FidelioSendsALongReceiptWithItsChecksumModulo65536()
        {
            // 40 receipt lines of about 1,440 in byte sum each take the final tender message's byte sum over 65535.
            string logged = ChargeSale(HotelLinkType.FidelioOperaM87, HotelReservationSearchType.Room, "101", c =>
            {
                c.Server = "127.0.0.1";
                c.Port = standIn.Ports["fidelio"];
            }, 1, 40);

            Assert.DoesNotContain("checksum mismatch", logged);
            Assert.Contains("message FO_FI_FINAL_TENDER", logged);
        }

        /// <summary>The cashier's reservation chooser: searches as the cashier types and takes the first reservation found.</summary>
        private class ReservationChooser : HotelLinkUIController
        {
            public HotelReservationSearchType SearchType;
            public string SearchTerm;

            public ReservationChooser()
            {
                ConfigureBase();
            }

            public override HotelLinkProcessorBase[] AllHotelSystemProcessors =>
                BusinessDomain.AllPaymentProcessors.OfType<HotelLinkProcessorBase>().ToArray();

            public override HotelReservation ShowChooseHotelReservationAndWait(Payment payment, HotelReservationSearchType[] availableSearchTypes, Func<string, HotelReservationSearchType, HotelReservation[]> search)
            {
                Assert.Contains(SearchType, availableSearchTypes);
                return search(SearchTerm, SearchType)?.FirstOrDefault();
            }

            public override void ShowWarningMessage(Func<string> getMessage, ErrorSeverity errorSeverity = ErrorSeverity.Notice)
            {
                throw new InvalidOperationException(getMessage());
            }

            public override bool DisplayLicenseLimitationWarning()
            {
                return false;
            }
        }
    }
}
