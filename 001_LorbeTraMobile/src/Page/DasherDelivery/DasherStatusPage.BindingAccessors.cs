/*
 * Static accessors on the page read and write properties of a DasherStatusPageModel, either on the
 * model itself or one step down on its Rental trip view model. Each bound property gets a getter
 * that walks the path with null checks and returns a tuple pairing the value with a flag that is
 * true only when every object on the path was present. Most properties also get a setter that
 * quietly does nothing when the path is broken. The companion Model and Rental methods return the
 * objects that make up each path, first the page model and then its Rental.
 */
namespace LorbeTra.Mobile.Page.DasherDelivery {
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Threading.Tasks;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.CompilerServices;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    
    public partial class DasherStatusPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Returns the page model unchanged as an object; it is the root of every path in this
        /// class.
        /// </summary>
        private static object GetPageModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Returns the Rental of the page model as an object, the middle step of the Rental paths;
        /// it dereferences c directly, so c must be non-null.
        /// </summary>
        private static object GetRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// A null page model and a null Rental are handled alike by the null-conditional read: both
        /// give (null, false), so the flag, not the string, tells a missing path from a real null
        /// PlateNumber.
        /// </summary>
        private static (string, bool) GetPlateNumber(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((string, bool));
            }
            // Reaching here means both the model and its Rental exist, so the flag is true even
            // when PlateNumber itself is null or empty.
            return (rental.PlateNumber, true);
        }
        
        /// <summary>
        /// Writes back into the Rental that is current at call time; if either the model or Rental
        /// is null the new value is dropped with no error.
        /// </summary>
        private static void SetPlateNumber(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, string e) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental != null)) {
                rental.PlateNumber = e;
            }
        }
        
        /// <summary>
        /// Gives the root object of the PlateNumber path; it returns the same instance as
        /// GetPageModel.
        /// </summary>
        private static object GetPlateNumberModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Second object of the PlateNumber path; like the other Rental accessors it needs a
        /// non-null c.
        /// </summary>
        private static object GetPlateNumberRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// With no Rental this returns (default(DateTime), false); callers must test the flag,
        /// because the default DateTime is itself a value that could be shown.
        /// </summary>
        private static (System.DateTime, bool) GetStartTime(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((System.DateTime, bool));
            }
            return (rental.StartTime, true);
        }
        
        /// <summary>
        /// DateTime is a value type, so the assignment stores a copy; a missing Rental makes the
        /// call a no-op.
        /// </summary>
        private static void SetStartTime(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, System.DateTime e) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental != null)) {
                rental.StartTime = e;
            }
        }
        
        /// <summary>
        /// Root of the StartTime path, the page model itself.
        /// </summary>
        private static object GetStartTimeModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the StartTime path; c must be non-null here.
        /// </summary>
        private static object GetStartTimeRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// Same shape as GetStartTime: a default DateTime with a false flag when the model or its
        /// Rental is missing, otherwise EndTime with true.
        /// </summary>
        private static (System.DateTime, bool) GetEndTime(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((System.DateTime, bool));
            }
            return (rental.EndTime, true);
        }
        
        /// <summary>
        /// Drops the value when the Rental is absent, so setting EndTime before a Rental is
        /// assigned has no lasting effect.
        /// </summary>
        private static void SetEndTime(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, System.DateTime e) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental != null)) {
                rental.EndTime = e;
            }
        }
        
        /// <summary>
        /// Root of the EndTime path.
        /// </summary>
        private static object GetEndTimeModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the EndTime path; needs a non-null c.
        /// </summary>
        private static object GetEndTimeRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// The command lives directly on the page model, so only c is checked and the path has one
        /// step; a null c gives (null, false).
        /// </summary>
        private static (global::System.Windows.Input.ICommand, bool) GetHideShowMoreDetailsCommand(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel f;
            if ((c == null)) {
                return default((global::System.Windows.Input.ICommand, bool));
            }
            else {
                f = c;
            }
            // The flag is true even if HideShowMoreDetailsCommand is null, since the path to it
            // resolved.
            return new System.ValueTuple<global::System.Windows.Input.ICommand, System.Boolean>(f.HideShowMoreDetailsCommand, true);
        }
        
        /// <summary>
        /// One-step setter: with a null model nothing is assigned; otherwise the command property
        /// is replaced on the model.
        /// </summary>
        private static void SetHideShowMoreDetailsCommand(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, global::System.Windows.Input.ICommand e) {
            global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel f;
            if ((c == null)) {
                return;
            }
            else {
                f = c;
            }
            f.HideShowMoreDetailsCommand = e;
        }
        
        /// <summary>
        /// Only one object lies on this path, so there is no Rental companion here.
        /// </summary>
        private static object GetHideShowMoreDetailsCommandModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// The first item is the value and the second the resolved flag, so (false, false) means no
        /// model while (false, true) means IsShowingFullDesc is really false.
        /// </summary>
        private static (bool, bool) GetIsShowingFullDesc(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel f;
            if ((c == null)) {
                return default((bool, bool));
            }
            else {
                f = c;
            }
            return new System.ValueTuple<System.Boolean, System.Boolean>(f.IsShowingFullDesc, true);
        }
        
        /// <summary>
        /// Sets IsShowingFullDesc on the model itself; a null model makes the call a no-op.
        /// </summary>
        private static void SetIsShowingFullDesc(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, bool e) {
            global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel f;
            if ((c == null)) {
                return;
            }
            else {
                f = c;
            }
            f.IsShowingFullDesc = e;
        }
        
        /// <summary>
        /// Root and only object of the IsShowingFullDesc path.
        /// </summary>
        private static object GetIsShowingFullDescModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Read-only path: no setter is paired with DisplayPickupMethod, so only reading is
        /// offered.
        /// </summary>
        private static (string, bool) GetDisplayPickupMethod(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((string, bool));
            }
            return (rental.DisplayPickupMethod, true);
        }
        
        /// <summary>
        /// Root of the DisplayPickupMethod path.
        /// </summary>
        private static object GetDisplayPickupMethodModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the DisplayPickupMethod path; needs a non-null c.
        /// </summary>
        private static object GetDisplayPickupMethodRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// Returns (null, false) when the model or Rental is missing, otherwise the delivery
        /// address with true.
        /// </summary>
        private static (string, bool) GetCarDeliveryAddress(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((string, bool));
            }
            return (rental.CarDeliveryAddress, true);
        }
        
        /// <summary>
        /// Assigns to the Rental found at call time; with no Rental the address is discarded.
        /// </summary>
        private static void SetCarDeliveryAddress(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, string e) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental != null)) {
                rental.CarDeliveryAddress = e;
            }
        }
        
        /// <summary>
        /// Root of the CarDeliveryAddress path.
        /// </summary>
        private static object GetCarDeliveryAddressModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the CarDeliveryAddress path; needs a non-null c.
        /// </summary>
        private static object GetCarDeliveryAddressRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// Reads CollectRemarks through the same two null checks as the other Rental getters.
        /// </summary>
        private static (string, bool) GetCollectRemarks(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((string, bool));
            }
            return (rental.CollectRemarks, true);
        }
        
        /// <summary>
        /// A missing model or Rental makes this a no-op rather than an exception.
        /// </summary>
        private static void SetCollectRemarks(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, string e) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental != null)) {
                rental.CollectRemarks = e;
            }
        }
        
        /// <summary>
        /// Root of the CollectRemarks path.
        /// </summary>
        private static object GetCollectRemarksModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the CollectRemarks path; needs a non-null c.
        /// </summary>
        private static object GetCollectRemarksRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// Read-only like DisplayPickupMethod: no setter exists for DisplayReturnMethod.
        /// </summary>
        private static (string, bool) GetDisplayReturnMethod(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((string, bool));
            }
            return (rental.DisplayReturnMethod, true);
        }
        
        /// <summary>
        /// Root of the DisplayReturnMethod path.
        /// </summary>
        private static object GetDisplayReturnMethodModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the DisplayReturnMethod path; needs a non-null c.
        /// </summary>
        private static object GetDisplayReturnMethodRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// Returns the return address with true, or (null, false) when the Rental path is broken.
        /// </summary>
        private static (string, bool) GetCarReturnAddress(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((string, bool));
            }
            return (rental.CarReturnAddress, true);
        }
        
        /// <summary>
        /// Sets CarReturnAddress only when a Rental is present.
        /// </summary>
        private static void SetCarReturnAddress(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, string e) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental != null)) {
                rental.CarReturnAddress = e;
            }
        }
        
        /// <summary>
        /// Root of the CarReturnAddress path.
        /// </summary>
        private static object GetCarReturnAddressModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the CarReturnAddress path; needs a non-null c.
        /// </summary>
        private static object GetCarReturnAddressRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
        
        /// <summary>
        /// Last Rental getter; same rule of a false flag for a missing model or Rental.
        /// </summary>
        private static (string, bool) GetReturnRemarks(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental == null)) {
                return default((string, bool));
            }
            return (rental.ReturnRemarks, true);
        }
        
        /// <summary>
        /// Drops the remarks when no Rental is attached.
        /// </summary>
        private static void SetReturnRemarks(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c, string e) {
            global::LorbeTra.Mobile.ViewModel.Trips.TripViewModel rental = c?.Rental;
            if ((rental != null)) {
                rental.ReturnRemarks = e;
            }
        }
        
        /// <summary>
        /// Root of the ReturnRemarks path.
        /// </summary>
        private static object GetReturnRemarksModel(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c;
        }
        
        /// <summary>
        /// Rental step of the ReturnRemarks path; needs a non-null c.
        /// </summary>
        private static object GetReturnRemarksRental(global::LorbeTra.Mobile.PageModel.DasherDelivery.DasherStatusPageModel c) {
            return c.Rental;
        }
    }
}
