/*
 * Lists the user's wallet vouchers, lets the user narrow them by a typed code, and hands a tapped
 * voucher back when this page is popped. On first appearance the load command fetches DTOs from
 * the voucher service and copies each one into a VoucherViewModel. The same list then goes into
 * two collections: FullVouchers keeps every loaded voucher, and Vouchers is the one that gets
 * filtered. Refreshing, or applying an empty code, runs the full load again, so a later filter
 * always reads from the most recent FullVouchers. IsRefreshing starts true and is cleared only at
 * the end of a completed load.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Voucher;
using Xamarin.Forms;
using LorbeTra.Mobile.DTO.Voucher;

namespace LorbeTra.Mobile.PageModel.Voucher
{
    public class ListVoucherPageModel : BasePageModel
    {
        private readonly IVoucherService _voucherService;
        
        #region Commands

        /// <summary>
        /// Backing fields for the commands. Each one is assigned once in the constructor through
        /// its property setter, so a PropertyChanged is raised for it.
        /// </summary>
        private ICommand loadVoucherListCommand;
        private ICommand refreshVoucherCommand;
        private ICommand applyVoucherCommand;
        private ICommand selectVoucherCommand;
        #endregion

        #region Property

        public ICommand LoadVoucherListCommand
        {
            get { return loadVoucherListCommand; }
            set
            {
                if (object.Equals(loadVoucherListCommand, value)) return;

                loadVoucherListCommand = value;
                RaisePropertyChanged("LoadVoucherListCommand");
            }
        }
        public ICommand RefreshVoucherCommand
        {
            get { return refreshVoucherCommand; }
            set
            {
                if (object.Equals(refreshVoucherCommand, value)) return;

                refreshVoucherCommand = value;
                RaisePropertyChanged("RefreshVoucherCommand");
            }
        }
        public ICommand ApplyVoucherCommand
        {
            get { return applyVoucherCommand; }
            set
            {
                if (object.Equals(applyVoucherCommand, value)) return;

                applyVoucherCommand = value;
                RaisePropertyChanged("ApplyVoucherCommand");
            }
        }

        public ICommand SelectVoucherCommand
        {
            get { return selectVoucherCommand; }
            set
            {
                if (object.Equals(selectVoucherCommand, value)) return;

                selectVoucherCommand = value;
                RaisePropertyChanged("SelectVoucherCommand");
            }
        }

        /// <summary>
        /// Filtered list. A load clears it, and then each load or filter replaces it with a new
        /// instance and raises PropertyChanged for the new collection.
        /// </summary>
        private ObservableCollection<VoucherViewModel> vouchers = new ObservableCollection<VoucherViewModel>();
        public ObservableCollection<VoucherViewModel> Vouchers
        {
            get { return vouchers; }
            set
            {
                if (object.Equals(Vouchers, value)) return;

                vouchers = value;
                RaisePropertyChanged("Vouchers");
            }
        }

        /// <summary>
        /// Unfiltered copy of the last load. ApplyVoucherAsync filters from this collection, so
        /// each new search starts from every voucher instead of from the result of the previous
        /// search.
        /// </summary>
        private ObservableCollection<VoucherViewModel> fullVouchers = new ObservableCollection<VoucherViewModel>();
        public ObservableCollection<VoucherViewModel> FullVouchers
        {
            get { return fullVouchers; }
            set
            {
                if (object.Equals(FullVouchers, value)) return;

                fullVouchers = value;
                RaisePropertyChanged("FullVouchers");
            }
        }
        
        /// <summary>
        /// Starts true so the state reads as loading before the first load finishes. Only
        /// LoadVoucherListAsync sets it back to false.
        /// </summary>
        private bool isRefreshing = true;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing == value) return;

                isRefreshing = value;
                RaisePropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Search text for ApplyVoucherAsync. The comparison is ordinal, so a change in letter case
        /// alone still counts as a change and raises PropertyChanged.
        /// </summary>
        private string code;

        public string Code
        {
            get { return code; }
            set
            {
                if (string.Equals(code, value, System.StringComparison.Ordinal))
                    return;
                code = value;
                RaisePropertyChanged("Code");
            }
        }
        
        #endregion
        /// <summary>
        /// Each command wraps an async method in a lambda, so Execute returns at the method's first
        /// await, not when its work has finished.
        /// </summary>
        public ListVoucherPageModel(IVoucherService voucherService)
        {
            _voucherService = voucherService;
            
            LoadVoucherListCommand = new Command(async () => await LoadVoucherListAsync());
            RefreshVoucherCommand = new Command(async ()=> await RefreshVoucherAsync());
            ApplyVoucherCommand = new Command(async ()=> await ApplyVoucherAsync());
            // The command parameter arrives as object and is cast to VoucherViewModel. A null
            // parameter survives the cast as null and is then ignored by SelectVoucherAsync.
            SelectVoucherCommand = new Command<Object>(async (voucher) => await SelectVoucherAsync((VoucherViewModel)voucher));
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            
            // IsFirstLoad limits the automatic load to the first appearance, so coming back to
            // this page does not fetch again. Later loads come only from the refresh command or
            // from applying an empty code.
            if (IsFirstLoad)
            {
                LoadVoucherListCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Clears the current list, awaits the service, and copies every DTO field into a new view
        /// model. Both collections are then built from the same list, so a filtered Vouchers shares
        /// its item instances with FullVouchers.
        /// </summary>
        async Task LoadVoucherListAsync()
        {
            Vouchers.Clear();

            List<VoucherDTO> vouchers = await _voucherService.GetUserWalletVoucher() ;
            List<VoucherViewModel> VoucherViewModelList = new List<VoucherViewModel>();

            foreach (VoucherDTO v in vouchers)
            {
                VoucherViewModel voucherViewModel = new VoucherViewModel();
                voucherViewModel.Id = v.Id;
                voucherViewModel.Title = v.Title;
                voucherViewModel.Tnc = v.TNC;
                voucherViewModel.ExpiredDate = v.EndTime;
                voucherViewModel.ShortDesc = v.ShortDesc;
                voucherViewModel.FullDesc = v.FullDesc;
                voucherViewModel.Code = v.Code;
                voucherViewModel.ImageUrl = v.CoverPhotoUrl;
                voucherViewModel.DiscountValue = v.DiscountValue;
                voucherViewModel.IsPercentage = v.IsPencentage;
                voucherViewModel.MaxDiscountValue = v.MaxDiscountValue;
                voucherViewModel.MinSpendValue = v.MinSpendValue;
                
                VoucherViewModelList.Add(voucherViewModel);
            }
            
            // These are two separate collections over the same items, so clearing or replacing one
            // leaves the other as it was.
            Vouchers = new ObservableCollection<VoucherViewModel>(VoucherViewModelList);
            FullVouchers = new ObservableCollection<VoucherViewModel>(VoucherViewModelList);
            IsRefreshing = false;
        }
        
        async Task RefreshVoucherAsync()
        {
            // Set before the fetch so the refreshing state stays on for the whole load.
            // LoadVoucherListAsync turns it off at the end.
            IsRefreshing = true;
           await LoadVoucherListAsync();
        }

        /// <summary>
        /// Keeps the FullVouchers items whose code contains the typed text, ignoring case. For
        /// example, "sale" keeps a voucher coded "SUMMERSALE10", because both sides are lowercased
        /// before Contains. An empty code reloads from the service instead of restoring
        /// FullVouchers. An empty FullVouchers leaves Vouchers unchanged.
        /// </summary>
        async Task ApplyVoucherAsync()
        {
            if (!string.IsNullOrEmpty(Code))
            {
                if (FullVouchers != null && FullVouchers.Count > 0)
                {
                    var vouchers =
                        from x in FullVouchers
                        where x.Code.ToLower().Contains(Code.ToLower())
                        select x;

                    Vouchers = new ObservableCollection<VoucherViewModel>(vouchers);
                }
            }
            else
            {
                await LoadVoucherListAsync();
            }
            
        }
        async Task SelectVoucherAsync(VoucherViewModel voucher)
        {
            if (voucher != null)
            {
                // Compares against local DateTime.Now, so an ExpiredDate of yesterday shows the
                // alert and the user stays on this page. An ExpiredDate equal to now still passes.
                if (DateTime.Now > voucher.ExpiredDate)
                {
                   Utils.ShowAlert("Alert","Voucher expired");
                   return;
                }
                    
                // Pops this page and passes the chosen voucher along as the pop argument.
                await CoreMethods.PopPageModel(voucher);
            }
        }
        
        /// <summary>
        /// Performs the same field-by-field mapping as the loop in LoadVoucherListAsync, written as
        /// a single object initializer.
        /// </summary>
        VoucherViewModel ConvertDTOToViewModel(VoucherDTO v)
        {
         return  new VoucherViewModel(){
                Id= v.Id,
                Title = v.Title,
                Tnc = v.TNC,
                ExpiredDate = v.EndTime,
                ShortDesc = v.ShortDesc,
                FullDesc = v.FullDesc,
                Code = v.Code,
                ImageUrl = v.CoverPhotoUrl,
                DiscountValue = v.DiscountValue,
                IsPercentage = v.IsPencentage,
                MaxDiscountValue =  v.MaxDiscountValue,
                MinSpendValue = v.MinSpendValue
            };
            
        }
    }
}
