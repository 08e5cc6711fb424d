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
            var rental = Backend.Booked(api, Backend.Listed(api, Backend.Registered(api, "60198887777"), 9001, 3.1400, 101.6870), me, 9101, 3);
            api.State.AddOutstanding(me.Username, rental.Id, 25.5m, "Late return");
            api.State.AddOutstanding(me.Username, rental.Id, 40m, "Damage claim");
            return me;
        }

        static async Task<DeviceHost> Pocket(ApiServer api, User me)
        {
            var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.Do("location 3.1390 101.6869", "tap Login", "type PhoneNumberField = " + me.Username.Substring(2), "type PasswordField = " + Backend.Password, "tap Next");
            Shown(phone, "== permission");
            phone.Do("grant", "tap ProfileLabel", "tap Lorbe tra pocket");
            Shown(phone, "Label \"Available balance\"");
            return phone;
        }

        /// <summary>The screen once it shows the text: a busy machine can answer the app's calls slower than the screen settles.</summary>
        static string Shown(DeviceHost phone, string text)
        {
            for (int i = 0; i < 20 && !phone.Screen.Text.Contains(text); i++)
            {
                phone.Do("wait 500");
            }
            Assert.Contains(text, phone.Screen.Text);
            return phone.Screen.Text;
        }

        [Fact]
        public async Task PocketShowsTheCreditAndTheBillsAndABillLeadsToItsJourney()
        {
            var me = Billed(api, 30);
            await using var phone = await Pocket(api, me);
            string pocket = Shown(phone, "item 2");
            Assert.Contains("Label \"RM 30.00\"", pocket);
            Assert.Contains("Label \"2\"", pocket);
            Assert.Contains("Label \"RM 65.50\"", pocket);
            Assert.Contains("PaymentLV CollectionView (2 items)", pocket);
            Assert.Matches("item 2\n.*\n.*Label \"Damage claim\"\n.*Label \"RM 40\"", pocket);

            string bill = phone.Do("pick Late return");
            Assert.Contains("== page OutstandingPaymentDetailsPage", bill);
            Assert.Contains("Label \"RM 25.5\"", bill);
            Assert.Contains("Label \"Perodua Myvi 9001 2021\"", bill);
            Assert.Contains("Label \"WXY 9001\"", bill);

            string journey = phone.Do("tap Journey details");
            Assert.Contains("== page JourneyDetailsPage", journey);
            Assert.Contains("Label \"WXY 9001\"", journey);
            Assert.Contains("Label \"Car park 9001, Kuala Lumpur\"", journey);
        }
    }
}
