/*
 * Tests the Pocket wallet pages with a phone driving the app against an ApiServer whose State the
 * tests seed and read. Billed creates a renter with credit and two outstanding bills totalling RM
 * 65.50, and Pocket signs that renter in and waits for the Pocket page to show its balance.
 * PaidAtGateway settles a gateway order by marking the newest payment of a kind paid in State,
 * then returns from the checkout page to the app. Tests assert the screen, the stored credit, the
 * payment and bill records and, through Calls, that refused input reaches no API call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The renter's Pocket reached from the profile: credit and outstanding bills, top up, paying the bills, the history.</summary>
    public class WalletTests : BackendTest
    {
        /// <summary>A renter with Pocket credit and two bills the back office raised on a completed rental: RM 25.50 and RM 40.</summary>
        static User Billed(ApiServer api, decimal credit)
        {
            var me = Backend.Registered(api, "60123456789");
            me.Credit = credit;
            // The rental is booked with 3, so the bills hang on a finished trip of a car owned by
            // a second user.
            var rental = Backend.Booked(api, Backend.Listed(api, Backend.Registered(api, "60198887777"), 9001, 3.1400, 101.6870), me, 9101, 3);
            // Bills are added in this order, 25.5 + 40 = 65.5 in all, and the Pocket list shows
            // Damage claim as item 2.
            api.State.AddOutstanding(me.Username, rental.Id, 25.5m, "Late return");
            api.State.AddOutstanding(me.Username, rental.Id, 40m, "Damage claim");
            return me;
        }

        static async Task<DeviceHost> Pocket(ApiServer api, User me)
        {
            var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap ProfileLabel", "tap Lorbe tra pocket");
            // Waiting for the balance label means every test starts on a Pocket page whose data
            // has arrived.
            Shown(phone, "Label \"Available balance\"");
            return phone;
        }

        /// <summary>The screen once it shows the text: a busy machine can answer the app's calls slower than the screen settles.</summary>
        static string Shown(DeviceHost phone, string text)
        {
            // Up to 20 rounds of 500 ms, about ten seconds in all, before the assertion fails on
            // the last screen.
            for (int i = 0; i < 20 && !phone.Screen.Text.Contains(text); i++)
            {
                phone.Do("wait 500");
            }
            Assert.Contains(text, phone.Screen.Text);
            return phone.Screen.Text;
        }

        /// <summary>Pays the gateway's open order as the payer does at the bank, then returns from the checkout page to the app.</summary>
        static string PaidAtGateway(ApiServer api, DeviceHost phone, string kind)
        {
            // Takes the newest payment of the given kind (TOPUP or OUTSTANDING); the assertion
            // needs MarkPaid to report success for its order.
            Assert.True(api.State.MarkPaid(api.State.Payments.Last(p => p.Kind == kind).OrderId));
            return phone.Do("tap Return to merchant");
        }

        [Fact]
        public async Task PocketShowsTheCreditAndTheBillsAndABillLeadsToItsJourney()
        {
            var me = Billed(api, 30);
            await using var phone = await Pocket(api, me);
            // Waiting for item 2 makes sure both bills are drawn: RM 30.00 of credit, 2 bills, RM
            // 65.50 owed.
            string pocket = Shown(phone, "item 2");
            Assert.Contains("Label \"RM 30.00\"", pocket);
            Assert.Contains("Label \"2\"", pocket);
            Assert.Contains("Label \"RM 65.50\"", pocket);
            Assert.Contains("PaymentLV CollectionView (2 items)", pocket);
            Assert.Matches("item 2\n.*\n.*Label \"Damage claim\"\n.*Label \"RM 40\"", pocket);

            string bill = phone.Do("pick Late return");
            Assert.Contains("== page OutstandingPaymentDetailsPage", bill);
            // The bill page prints 25.5 without padding to two decimals.
            Assert.Contains("Label \"RM 25.5\"", bill);
            Assert.Contains("Label \"Perodua Myvi 9001 2021\"", bill);
            Assert.Contains("Label \"WXY 9001\"", bill);

            string journey = phone.Do("tap Journey details");
            Assert.Contains("== page JourneyDetailsPage", journey);
            Assert.Contains("Label \"WXY 9001\"", journey);
            Assert.Contains("Label \"Car park 9001, Kuala Lumpur\"", journey);
        }

        [Fact]
        public async Task ATopupPaidAtTheGatewayAddsItsAmountToTheCredit()
        {
            var me = Billed(api, 30);
            await using var phone = await Pocket(api, me);

            string checkout = phone.Do("tap Topup", "tap RM 50", "tap Topup #2");
            Assert.Contains("== page PaymentWebviewPage", checkout);
            // The gateway order number starts with TOPUP@ and carries the RM 50 preset.
            Assert.Contains("text \"Order TOPUP@", checkout);
            Assert.Contains("RM 50.00\"", checkout);
            Assert.Contains("text \"Awaiting payment.\"", checkout);

            string done = PaidAtGateway(api, phone, "TOPUP");
            Assert.Contains("== popup ResultPopupPage", done);
            Assert.Contains("Label \"Topup successful\"", done);
            string pocket = phone.Do("tap Ok");
            Assert.Contains("== page PaymentMethodsPage", pocket);
            Assert.Contains("Label \"RM 80.00\"", pocket);
            // 30 + 50 = 80, both on screen and in State.
            Assert.Equal(80, api.State.Users[me.Username].Credit);
        }

        [Fact]
        public async Task ARefusedAmountSendsNothingAndAnUnpaidTopupLeavesTheCredit()
        {
            var me = Billed(api, 30);
            await using var phone = await Pocket(api, me);

            // A non-numeric amount is refused by an alert before any call is made.
            string refused = phone.Do("tap Topup", "type etAmount = abc", "tap Topup #2");
            Assert.Contains("== alert", refused);
            Assert.Contains("Topup amount must greater than zero", refused);
            Assert.Contains("== page TopupPage", phone.Do("answer Ok"));
            Assert.DoesNotContain("TopupWallet", Calls);

            string checkout = phone.Do("type etAmount = 12.3", "tap Topup #2");
            // The 12.3 typed in reaches the gateway as RM 13.00, and 13 is the stored amount.
            Assert.Contains("RM 13.00\"", checkout);
            // Returning without MarkPaid reports the payment as not completed, and the credit
            // stays at 30.
            string unpaid = phone.Do("tap Return to merchant");
            Assert.Contains("Label \"Payment was not completed\"", unpaid);
            Assert.Contains("== page TopupPage", phone.Do("tap Ok"));
            Assert.Contains("Label \"RM 30.00\"", phone.Do("back"));
            var payment = api.State.Payments.Single();
            Assert.Equal(13, payment.Amount);
            Assert.False(payment.IsPaid);
            Assert.Equal(30, api.State.Users[me.Username].Credit);
        }

        [Fact]
        public async Task TheBillsArePaidFromPocketCredit()
        {
            var me = Billed(api, 100);
            await using var phone = await Pocket(api, me);

            string pay = phone.Do("tap Make payment");
            Assert.Contains("== page PayOutstandingPage", pay);
            Assert.Contains("Label \"RM 65.50\"", pay);
            Assert.DoesNotContain("Insufficient amount", pay);

            string pocket = phone.Do("tap Lorbe tra pocket", "tap Pay now");
            Assert.Contains("== page PaymentMethodsPage", pocket);
            // 100 - 65.5 = 34.5 left, and the bill list is empty.
            Assert.Contains("Label \"RM 34.50\"", pocket);
            Assert.Contains("PaymentLV CollectionView (0 items)", pocket);
            Assert.Equal(34.5m, api.State.Users[me.Username].Credit);
            Assert.All(api.State.Outstandings, o => Assert.True(o.IsPaid));
        }

        [Fact]
        public async Task PayingNeedsAMethodAndCreditBeyondTheDepositsOfAcceptedBookings()
        {
            var me = Billed(api, 150);
            // Booking 9102, accepted, holds 100 of the 150, leaving RM 50.00 free, below the 65.50
            // owed, so the page warns at once.
            Backend.Booked(api, api.State.Cars.Single(), me, 9102, 1);
            await using var phone = await Pocket(api, me);

            string pay = phone.Do("tap Make payment");
            Assert.Contains("Label \"Lorbe tra pocket\"\n  - Label \"RM 50.00\"", pay);
            Assert.Contains("Label \"Insufficient amount\"", pay);

            // Pay now first asks for a method; with Pocket chosen, the shortfall message quotes
            // the amount owed.
            string none = phone.Do("tap Pay now");
            Assert.Contains("Label \"Please select a payment method\"", none);
            string short_ = phone.Do("tap OK", "tap Lorbe tra pocket", "tap Pay now");
            Assert.Contains("Label \"Insufficient lorbetra credit topup min 65.5\"", short_);
            Assert.Contains("== page PayOutstandingPage", phone.Do("tap OK"));
            // No payment call was made, and credit and bills are untouched.
            Assert.DoesNotContain("PayOutstandingBill", Calls);
            Assert.Equal(150, api.State.Users[me.Username].Credit);
            Assert.All(api.State.Outstandings, o => Assert.False(o.IsPaid));
        }

        [Fact]
        public async Task TheHistoryListsEachTopupAndPaymentWithItsAmount()
        {
            var me = Billed(api, 30);
            await using var phone = await Pocket(api, me);

            string pay = phone.Do("tap Make payment");
            // 30 is below 65.5; a top-up started here returns to the pay page once paid.
            Assert.Contains("Label \"Insufficient amount\"", pay);
            Assert.Contains("== page TopupPage", phone.Do("tap Topup"));
            phone.Do("tap RM 50", "tap Topup #2");
            PaidAtGateway(api, phone, "TOPUP");
            string topped = phone.Do("tap Ok");
            Assert.Contains("== page PayOutstandingPage", topped);
            // 30 + 50 = 80 clears the warning.
            Assert.Contains("Label \"RM 80.00\"", topped);
            Assert.DoesNotContain("Insufficient amount", topped);

            // 80 - 65.5 = 14.50 left after paying.
            Assert.Contains("Label \"RM 14.50\"", phone.Do("tap Lorbe tra pocket", "tap Pay now"));
            phone.Do("tap Recent transactions");
            string history = Shown(phone, "item 2");
            Assert.Contains("== page PaymentTransactionPage", history);
            // The bill payment, made after the top-up, is item 1 at minus 65.5, and the top-up is
            // item 2 at plus 50.0.
            Assert.Matches("item 1\n.*Label \"Additional charges\"\n.*\n.*Label \"- RM 65.5\"\n.*item 2\n.*Label \"Topup\"\n.*\n.*Label \"\\+ RM 50.0\"", history);
        }

        [Fact]
        public async Task TheBillsPaidOnlineAtTheGatewayAreSettledAndTheCreditStays()
        {
            var me = Billed(api, 30);
            await using var phone = await Pocket(api, me);

            // Online banking sends the full 65.50 to the gateway as an OUTSTANDING order; the
            // bills stay unpaid until that order is marked paid.
            string checkout = phone.Do("tap Make payment", "tap Online banking", "tap Pay now");
            Assert.Contains("text \"Order OUTSTANDING@", checkout);
            Assert.Contains("RM 65.50\"", checkout);
            Assert.All(api.State.Outstandings, o => Assert.False(o.IsPaid));

            Assert.Contains("Label \"Outstanding payment successful\"", PaidAtGateway(api, phone, "OUTSTANDING"));
            string pocket = phone.Do("tap Ok");
            Assert.Contains("PaymentLV CollectionView (0 items)", pocket);
            Assert.Contains("Label \"RM 30.00\"", pocket);
            Assert.All(api.State.Outstandings, o => Assert.True(o.IsPaid));
            // Paying online leaves the Pocket credit at 30.
            Assert.Equal(30, api.State.Users[me.Username].Credit);
        }
    }
}
