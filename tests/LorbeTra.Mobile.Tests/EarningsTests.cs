/*
 * Drives the owner's earnings screens on a simulated phone against an in-process backend, then
 * checks both what the screens render and what the backend state holds afterwards. Static helpers
 * seed the shared backend state: a finished rental credits the owner 54 through a wallet entry,
 * and a bank account is added with a chosen verification state. Each test signs in, walks the
 * screens with text commands, and compares the rendered labels with the stored withdrawal
 * requests, bank accounts and balance. Seeding happens before the phone starts or before a page is
 * reopened, because a page shows the state it loaded when it opened.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The owner's earnings from the dashboard: the credit and its history, cashing out and the bank account it goes to.</summary>
    public class EarningsTests : BackendTest
    {
        /// <summary>An owner whose car finished a rental, its earning of RM 54 credited as the backend credits it.</summary>
        static User OwnerWithEarning(ApiServer api)
        {
            // Two registered users are needed: the owner of the listed car and a different renter,
            // whose user label later appears on the earning's detail page.
            var owner = Backend.Registered(api, "60123456789");
            var renter = Backend.Registered(api, "60199999999");
            // The rental is booked with status 3. The earning below links to it through RentalId,
            // which is how the earning detail page finds the car and the renter.
            var rental = Backend.Booked(api, Backend.Listed(api, owner, 9002, 3.1500, 101.6900), renter, 9103, 3);
            // An owner's earning is stored as a Debit with Type 1, while the withdrawals in these
            // tests are Credits with Type 2. With only this entry, the owner's balance is 54.
            api.State.OwnerTransactions.Add(new WalletTransaction { Id = 9500, Username = owner.Username, TransactAt = DateTime.UtcNow.AddDays(-1), Debit = 54, Type = 1, RentalId = rental.Id });
            return owner;
        }

        /// <summary>A bank account of the owner as the back office left it (verified true/false, or null while under review).</summary>
        static WithdrawalInfo BankAccount(ApiServer api, User owner, bool? verified)
        {
            // Id 9600 is the value the cash-out test expects as the new request's
            // WithdrawalInfoId. Only the photo's address is set here; this helper stores no file
            // under it.
            var info = new WithdrawalInfo { Id = 9600, Username = owner.Username, BeneficiaryName = "Ali Abu", BankName = "Maybank", AccountNumber = "11223344", PhotoUrl = api.Address + "files/statement.jpg", IsVerified = verified };
            // The returned object is the one held in state, so a test can change IsVerified on it
            // afterwards and the backend sees the change on the next load.
            api.State.WithdrawalInfos.Add(info);
            return info;
        }

        /// <summary>
        /// Taps the switch, the earnings button and Withdraw in that order and returns the cash-out
        /// page's render. The caller owns and disposes the phone.
        /// </summary>
        static string OpenCashOut(DeviceHost phone, User owner)
        {
            phone.SignIn(owner);
            return phone.Do("tap SwitchCircle", "tap EarningButton", "tap Withdraw");
        }

        [Fact]
        public async Task TheCreditAndHistoryListEarningsAndWithdrawalsWhichOpenTheirDetails()
        {
            var me = OwnerWithEarning(api);
            var info = BankAccount(api, me, true);
            // A processed withdrawal request of 20 against the verified account. Its ProcessedAt
            // is what the withdrawal detail page prints in day-month-year form.
            api.State.WithdrawalRequests.Add(new WithdrawalRequest { Id = 9700, Username = me.Username, Amount = 20, WithdrawalInfoId = info.Id, IsProcessed = true, ProcessedAt = new DateTime(2026, 3, 2, 4, 0, 0, DateTimeKind.Utc), Status = 2 });
            // This is the request's wallet entry: a Credit of 20 with Type 2, tied to the request
            // by WithdrawalRequestId. The balance becomes 54 - 20 = 34 and the history holds two
            // items.
            api.State.OwnerTransactions.Add(new WalletTransaction { Id = 9501, Username = me.Username, TransactAt = DateTime.UtcNow, Credit = 20, Type = 2, WithdrawalRequestId = 9700 });
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string earnings = phone.Do("tap SwitchCircle", "tap EarningButton");
            Assert.Contains("== page OwnerEarningPage", earnings);
            // 34 is the 54 earned minus the 20 withdrawn, printed here without decimals.
            Assert.Contains("Label \"34\"", earnings);
            Assert.Contains("TransactionsCV CollectionView (2 items)", earnings);
            Assert.Contains("Label \"Earning\"", earnings);
            Assert.Contains("Label \"+ RM 54\"", earnings);
            Assert.Contains("Label \"Withdrawal\"", earnings);
            Assert.Contains("Label \"- RM 20\"", earnings);

            // pick selects a list entry by its text; the earning entry opens its detail page with
            // the rental's car and the renter.
            string earning = phone.Do("pick Earning");
            Assert.Contains("== page EarningDetailsPage", earning);
            Assert.Contains("Label \"+ RM 54\"", earning);
            Assert.Contains("Label \"Perodua Myvi 9002 2021\"", earning);
            Assert.Contains("Label \"User 60199999999\"", earning);

            // back returns to the list before the withdrawal entry is picked. Its detail shows the
            // amount, the request Id and the bank account the request points to.
            string withdrawal = phone.Do("back", "pick Withdrawal");
            Assert.Contains("== page WithdrawalDetailPage", withdrawal);
            Assert.Contains("Label \"20\"", withdrawal);
            Assert.Contains("Label \"9700\"", withdrawal);
            Assert.Contains("Label \"Maybank\"", withdrawal);
            Assert.Contains("Label \"11223344\"", withdrawal);
            Assert.Contains("Label \"02 Mar 2026", withdrawal);
        }

        [Fact]
        public async Task ACashOutIsStoredListedAndLowersTheCredit()
        {
            var me = OwnerWithEarning(api);
            // The account must be verified, otherwise the cash-out is refused, as the next test
            // shows.
            BankAccount(api, me, true);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());

            string cashOut = OpenCashOut(phone, me);
            // On this page the credit prints with two decimals.
            Assert.Contains("WalletCreditLabel Label \"RM 54.00\"", cashOut);
            Assert.Contains("Label \"Ali Abu\"", cashOut);
            Assert.Contains("Label \"Verified\"", cashOut);

            // A successful cash-out returns to the earnings page. The new entry shows as Pending,
            // and both the credit and the amount print with one decimal here.
            string earnings = phone.Do("type AmountField = 20", "tap Cash out #2");
            Assert.Contains("== page OwnerEarningPage", earnings);
            Assert.Contains("Label \"34.0\"", earnings);
            Assert.Contains("Label \"Pending\"", earnings);
            Assert.Contains("Label \"- RM 20.0\"", earnings);

            // Exactly one request is stored, for 20 against the seeded account, and the backend
            // balance is already 34 before the request is processed.
            var request = Assert.Single(api.State.WithdrawalRequests);
            Assert.Equal(20m, request.Amount);
            Assert.Equal(9600, request.WithdrawalInfoId);
            Assert.Equal(34m, api.State.OwnerBalance(me.Username));
            // Reopening cash-out reloads the credit from the backend, now 34.00.
            Assert.Contains("RM 34.00", phone.Do("tap Withdraw"));
        }

        [Fact]
        public async Task NoAmountTooMuchNoAccountAndAnAccountUnderReviewOrRejectedAreRefused()
        {
            var me = OwnerWithEarning(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            // With no account seeded, the page offers the add-account button in place of account
            // details.
            Assert.Contains("AddBankAccountButton Button", OpenCashOut(phone, me));

            // The checks come in order: an empty amount, then an amount above the credit, then a
            // missing account, then the account's state.
            string none = phone.Do("tap Cash out #2");
            Assert.Contains("== popup ResultPopupPage", none);
            Assert.Contains("Enter cash out amount", none);
            // 54.5 is above the 54 credit, so Insufficient amount. Each popup is closed with Ok
            // before the next try.
            string tooMuch = phone.Do("tap Ok", "type AmountField = 54.5", "tap Cash out #2");
            Assert.Contains("Insufficient amount", tooMuch);
            // Exactly 54, the whole credit, passes the amount check and is refused only because no
            // account exists.
            string noAccount = phone.Do("tap Ok", "type AmountField = 54", "tap Cash out #2");
            Assert.Contains("Add your bank account", noAccount);

            // The account is added while the page is open, so the test goes Back and reopens
            // Withdraw to make the page load it. A null IsVerified means under review.
            var info = BankAccount(api, me, null);
            string review = phone.Do("tap Ok", "tap Back", "tap Withdraw", "type AmountField = 54", "tap Cash out #2");
            Assert.Contains("Account under review", review);
            // This changes the stored object in place; reopening the page again makes it read the
            // account as rejected.
            info.IsVerified = false;
            // The under-review popup is closed with Confirm, not Ok.
            string rejected = phone.Do("tap Confirm", "tap Back", "tap Withdraw", "type AmountField = 54", "tap Cash out #2");
            Assert.Contains("Invalid bank account", rejected);
            Assert.Contains("== page CashOutPage", phone.Do("tap Ok"));

            // None of the refused attempts left a request or changed the 54 balance.
            Assert.Empty(api.State.WithdrawalRequests);
            Assert.Equal(54m, api.State.OwnerBalance(me.Username));
        }
        [Fact]
        public async Task ABankAccountWithItsStatementIsSubmittedAndShownOnTheCashOutPage()
        {
            var me = OwnerWithEarning(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            OpenCashOut(phone, me);

            // Tapping the bank picker opens a separate selection page, and picking a bank there
            // returns to the form.
            string form = phone.Do("tap AddBankAccountButton", "type Account holder name = Ali Abu", "tap BankPicker");
            Assert.Contains("== page SelectBankPage", form);
            Assert.Contains("Label \"Public Bank\"", form);
            string picked = phone.Do("pick Maybank");
            Assert.Contains("== page AddBankAccountPage", picked);
            // Section cuts the render between the bank picker and the account-number label, so the
            // match is the picker's chosen value and not some other label.
            Assert.Contains("Label \"Maybank\"", Backend.Section(picked, "BankPicker", "- Label \"Account number\""));

            // Each grant answers one permission prompt raised by the upload. The picked photo then
            // shows as a stream image, before anything is sent.
            string photo = phone.Do("type Bank account number = 11223344", "tap Upload bank statement", "grant", "grant");
            Assert.Contains("Image image (StreamImageSource)", photo);
            // The first Confirm asks for confirmation, the second submits, and the third closes
            // the success popup and lands back on cash-out.
            string asked = phone.Do("tap Confirm");
            Assert.Contains("Confirm add bank account", asked);
            Assert.Contains("Submitted for approval", phone.Do("tap Confirm"));

            string cashOut = phone.Do("tap Confirm");
            Assert.Contains("== page CashOutPage", cashOut);
            Assert.Contains("Label \"Maybank\"", cashOut);
            Assert.Contains("Label \"Ali Abu\"", cashOut);
            Assert.Contains("Label \"11223344\"", cashOut);
            Assert.Contains("ChangeBankAccountButton", cashOut);

            // The submission stored a single account holding the typed values.
            var info = Assert.Single(api.State.WithdrawalInfos);
            Assert.Equal(me.Username, info.Username);
            Assert.Equal("Ali Abu", info.BeneficiaryName);
            Assert.Equal("Maybank", info.BankName);
            Assert.Equal("11223344", info.AccountNumber);
            // The statement file is stored under the last path segment of PhotoUrl, so that
            // segment is its key in Files.
            Assert.True(api.State.Files.ContainsKey(info.PhotoUrl.Substring(info.PhotoUrl.LastIndexOf('/') + 1)));

            // Changing the account opens the form prefilled from the stored account, with the
            // photo now loaded from its URL rather than a local stream.
            string change = phone.Do("tap ChangeBankAccountButton");
            Assert.Contains("Entry \"Ali Abu\"", change);
            Assert.Contains("Entry \"11223344\"", change);
            Assert.Contains("Image image " + info.PhotoUrl, change);
        }

        [Fact]
        public async Task EachMissingFieldIsNamedAndACancelledConfirmationSendsNothing()
        {
            var me = OwnerWithEarning(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            OpenCashOut(phone, me);

            // On an empty form each Confirm reports the first missing field in form order: name,
            // bank, number, statement. The test fills that field before tapping again.
            string name = phone.Do("tap AddBankAccountButton", "tap Confirm");
            Assert.Contains("Label \"Is required Bank account holder full name \"", name);
            string bank = phone.Do("type Account holder name = Ali Abu", "tap Confirm");
            Assert.Contains("Label \"Is required Bank \"", bank);
            string number = phone.Do("tap BankPicker", "pick RHB Now", "tap Confirm");
            Assert.Contains("Label \"Is required Bank account number \"", number);
            string statement = phone.Do("type Bank account number = 55667788", "tap Confirm");
            Assert.Contains("Label \"Is required Bank statement \"", statement);

            // Remove photo clears the picked statement, so Confirm stops at the statement check
            // and no popup opens.
            string removed = phone.Do("tap Upload bank statement", "grant", "grant", "tap Remove photo", "tap Confirm");
            Assert.DoesNotContain("StreamImageSource", removed);
            Assert.DoesNotContain("== popup", removed);

            // With the statement picked again, Confirm opens the confirmation; Cancel keeps the
            // form open and nothing is stored.
            string cancelled = phone.Do("tap Upload bank statement", "tap Confirm", "tap Cancel");
            Assert.Contains("== page AddBankAccountPage", cancelled);
            Assert.Empty(api.State.WithdrawalInfos);
        }
    }
}
