/*
 * Shows the details of one owner wallet transaction received from OwnerEarningPageModel. Init
 * stores the transaction and, only for Earning transactions, runs GetBookingDetailsCommand, which
 * loads the booking by transaction Id and maps it into a TripViewModel held in Rental. For other
 * types, such as Penalty, which is also routed here, Rental stays null. ContactHelpCenterCommand
 * hands off to Utils.ContactHelpCenterAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerEarning
{
    public class EarningDetailsPageModel : BasePageModel
    {
        /// <summary>
        /// Used only to fetch booking details for the selected transaction.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;

        private ICommand _contactHelpCenterCommand;
        private ICommand _getBookingDetailsCommand;
        private ICommand _getBankAccountDetailsCommand;

        public ICommand ContactHelpCenterCommand { get => _contactHelpCenterCommand; set { if (Equals(_contactHelpCenterCommand, value)) { return; } _contactHelpCenterCommand = value; RaisePropertyChanged(); } }

        public ICommand GetBookingDetailsCommand { get => _getBookingDetailsCommand; set { if (Equals(_getBookingDetailsCommand, value)) { return; } _getBookingDetailsCommand = value; RaisePropertyChanged(); } }
        public ICommand GetBankAccountDetailsCommand { get => _getBankAccountDetailsCommand; set { if (Equals(_getBankAccountDetailsCommand, value)) { return; } _getBankAccountDetailsCommand = value; RaisePropertyChanged(); } }


        private OwnerTransactionViewModel _selectedTransaction;
        public OwnerTransactionViewModel SelectedTransaction { get => _selectedTransaction; set { if (Equals(_selectedTransaction, value)) { return; } _selectedTransaction = value; RaisePropertyChanged(); } }
        /// <summary>
        /// These public lists are backed by the private fields below, and List does not override
        /// Equals, so a new list always raises PropertyChanged even if it has the same items.
        /// </summary>
        public List<CarImageViewModel> ExImageUrlList { get => ImageExUrlList; set { if (Equals(ExImageUrlList, value)) { return; } ImageExUrlList = value; RaisePropertyChanged(); } }
        public List<CarImageViewModel> InImageUrlList { get => ImageInUrlList; set { if (Equals(InImageUrlList, value)) { return; } ImageInUrlList = value; RaisePropertyChanged(); } }
        public List<CarImageViewModel> MeterImageUrlList { get => ImageMeterUrlList; set { if (Equals(MeterImageUrlList, value)) { return; } ImageMeterUrlList = value; RaisePropertyChanged(); } }

        private TripViewModel _rental;
        public TripViewModel Rental { get=> _rental; set { if (Equals(_rental, value)) { return; } _rental = value; RaisePropertyChanged(); } }


        /// <summary>
        /// Initialised empty so bound views get an empty list rather than null before anything is
        /// assigned.
        /// </summary>
        private List<CarImageViewModel> ImageExUrlList = new List<CarImageViewModel>();
        private List<CarImageViewModel> ImageInUrlList = new List<CarImageViewModel>();
        private List<CarImageViewModel> ImageMeterUrlList = new List<CarImageViewModel>();

        private BankAccountViewModel _bankAccount;
        public BankAccountViewModel BankAccount { get => _bankAccount; set { if (Equals(_bankAccount, value)) { return; } _bankAccount = value; RaisePropertyChanged(); } }


        public EarningDetailsPageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;

            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            GetBookingDetailsCommand = new Command(async () => await GetBookingDetailsAsync());
        }

        /// <summary>
        /// Expects the OwnerTransactionViewModel pushed by the earnings list; any other init data
        /// leaves SelectedTransaction null.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if(initData != null)
            {
                if (initData is OwnerTransactionViewModel transaction)
                {
                    this.SelectedTransaction = transaction;
                    // Execute starts the async load without awaiting it, so Init returns first and
                    // Rental is filled in later through PropertyChanged.
                    if (this.SelectedTransaction.CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Earning)
                    { GetBookingDetailsCommand.Execute(null); }
                }
            }
        }

        /// <summary>
        /// Reads SelectedTransaction.Id, so it depends on Init having stored the transaction first;
        /// a null response leaves Rental unchanged.
        /// </summary>
        private async Task GetBookingDetailsAsync()
        {
            var res = await _carOwnerService.GetTransactionDetailById (this.SelectedTransaction.Id);

            if(res != null)
            {
                this.Rental = new TripViewModel
                {
                    CarDisplayName = res.CarDisplayName,
                    CarImageUrl = res.CarDisplayPhotoUrl,
                    PlateNumber = res.CarPlateNumber,
                    CustomerPhotoUrl = string.IsNullOrEmpty(res.GuestPhotoUrl) ? "ic_round_profile" : res.GuestPhotoUrl,
                    CustomerName = res.GuestName,
                    StartTime = res.CarRentFrom,
                    EndTime = res.CarRentTo,
                    PickupMethod = res.PickupMethod,
                    CarDeliveryOption = res.CarDeliveryOption,
                    ReturnMethod = res.ReturnMethod,
                    CarReturnOption = res.CarReturnOption,
                    CarReturnAddress = res.DeliveryAddress,
                    CarDeliveryAddress = res.PickupAddress,
                };
            }
        }
        /// <summary>
        /// Delegates entirely to Utils.ContactHelpCenterAsync and keeps no state of its own.
        /// </summary>
        private async Task ContactHelpCenterAsync() { await Utils.ContactHelpCenterAsync(); }
    }

}
