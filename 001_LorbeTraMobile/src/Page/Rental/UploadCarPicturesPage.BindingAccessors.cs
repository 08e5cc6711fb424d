using LorbeTra.Mobile.PageModel.Rental;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    /// <summary>
    /// The UploadCarPicturesPage class.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    public partial class UploadCarPicturesPage
    {

        /// <summary>
        /// Sets the uploaded front seat image on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetUploadedInFrontSeat(UploadCarPicturesPageModel pageModel, global::Xamarin.Forms.ImageSource value)
        {
            // A null page model makes this setter do nothing, so writes that arrive before a
            // binding context exists are dropped rather than throwing.
            if (pageModel != null)
            {
                // This stores the image on the page model, which owns the value; the page keeps no
                // copy of its own.
                pageModel.UploadedInFrontSeat = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the clear photo command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetClearPhotoCommand1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This null check pairs with the default return below. Callers read the Set flag to
            // tell a real value from the absence of a page model.
            if (pageModel != null)
            {
                // Set is true even when the command itself is null, because a null command held by
                // a present page model is still a resolved value.
                return (pageModel.ClearPhotoCommand, true);
            }
            // The default tuple is (null, false). False means no page model was available, not
            // that the command is missing.
            return default;
        }
        
        /// <summary>
        /// Sets the clear photo command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetClearPhotoCommand1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // This is the same null rule as the getters: without a page model the assignment is
            // skipped silently.
            if (pageModel != null)
            {
                // Assigning replaces the command the page model holds, so every control bound to
                // ClearPhotoCommand sees the new instance.
                pageModel.ClearPhotoCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the take photo command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetTakePhotoCommand1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // The take photo command is read only through a non-null page model, so an unset
            // binding context never throws here.
            if (pageModel != null)
            {
                // A true flag with a null Value can happen if the page model has not built its
                // command yet.
                return (pageModel.TakePhotoCommand, true);
            }
            // This returns (null, false) so the caller can skip the binding while the page model
            // is absent.
            return default;
        }
        
        /// <summary>
        /// Sets the take photo command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetTakePhotoCommand1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // A null page model makes this a no-op, which matches how the getter reports it as
            // unset.
            if (pageModel != null)
            {
                // This overwrites the page model's command, and other bindings to TakePhotoCommand
                // share the new value.
                pageModel.TakePhotoCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext3(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the uploaded windscreen image from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::Xamarin.Forms.ImageSource Value, bool Set) GetUploadedWindscreen1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // Windscreen is read in two places. Each reader guards against null on its own, so
            // both behave the same when no page model exists.
            if (pageModel != null)
            {
                // The image may be null before a photo is taken. Set stays true because the page
                // model was present.
                return (pageModel.UploadedWindscreen, true);
            }
            // (null, false) here means the page model is missing, which differs from an image that
            // was never uploaded.
            return default;
        }
        
        /// <summary>
        /// Sets the uploaded windscreen image on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetUploadedWindscreen1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::Xamarin.Forms.ImageSource value)
        {
            // Writes made without a page model are discarded, so a cleared photo only sticks once
            // a context is bound.
            if (pageModel != null)
            {
                // This property is also written by SetUploadedWindscreen2. Both target the same
                // field, so the last write wins.
                pageModel.UploadedWindscreen = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext4(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the uploaded windscreen image from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::Xamarin.Forms.ImageSource Value, bool Set) GetUploadedWindscreen2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This is the second windscreen reader. It follows the same null rule as
            // GetUploadedWindscreen1 so the two bindings stay consistent.
            if (pageModel != null)
            {
                // It returns the same property as the first reader, so both bound elements show
                // one shared image.
                return (pageModel.UploadedWindscreen, true);
            }
            // The flag is false only when the page model is null, not when the image is empty.
            return default;
        }
        
        /// <summary>
        /// Sets the uploaded windscreen image on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetUploadedWindscreen2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::Xamarin.Forms.ImageSource value)
        {
            // This is skipped when no page model is bound, which keeps the two windscreen setters
            // symmetric.
            if (pageModel != null)
            {
                // It shares its target with SetUploadedWindscreen1, so a write from either binding
                // changes both views.
                pageModel.UploadedWindscreen = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext5(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the clear photo command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetClearPhotoCommand2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // Each photo slot has its own clear command accessor. All of them read the one
            // ClearPhotoCommand on the page model.
            if (pageModel != null)
            {
                // The same command instance serves every slot, so the slot has to be told apart by
                // what the command receives, not by which command is bound.
                return (pageModel.ClearPhotoCommand, true);
            }
            // (null, false) tells the caller that no page model was available.
            return default;
        }
        
        /// <summary>
        /// Sets the clear photo command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetClearPhotoCommand2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // Without a page model the assignment is dropped silently.
            if (pageModel != null)
            {
                // Replacing the shared command here affects the clear action of every slot bound
                // to ClearPhotoCommand.
                pageModel.ClearPhotoCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext6(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the take photo command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetTakePhotoCommand2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This guard matches the other take photo readers, so an absent context never causes
            // an exception.
            if (pageModel != null)
            {
                // Every slot resolves to the single TakePhotoCommand instance.
                return (pageModel.TakePhotoCommand, true);
            }
            // The default tuple reports the command as unset when there is no page model.
            return default;
        }
        
        /// <summary>
        /// Sets the take photo command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetTakePhotoCommand2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // A null page model makes this setter do nothing.
            if (pageModel != null)
            {
                // Because the command is shared, assigning it changes the take photo action for
                // all four slots.
                pageModel.TakePhotoCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext7(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the uploaded meter image from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::Xamarin.Forms.ImageSource Value, bool Set) GetUploadedMeter1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // The meter image has two readers. Each one handles a null page model the same way.
            if (pageModel != null)
            {
                // A null image is a valid result while no meter photo exists, and Set remains
                // true.
                return (pageModel.UploadedMeter, true);
            }
            // Set is false here only because the page model is null.
            return default;
        }
        
        /// <summary>
        /// Sets the uploaded meter image on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetUploadedMeter1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::Xamarin.Forms.ImageSource value)
        {
            // A write is ignored when no page model is bound.
            if (pageModel != null)
            {
                // SetUploadedMeter2 writes the same property, so the two bindings cannot diverge.
                pageModel.UploadedMeter = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext8(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the uploaded meter image from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::Xamarin.Forms.ImageSource Value, bool Set) GetUploadedMeter2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This second meter reader keeps the same null semantics as the first.
            if (pageModel != null)
            {
                // It reads the same UploadedMeter property as GetUploadedMeter1.
                return (pageModel.UploadedMeter, true);
            }
            // (null, false) means there is no page model to read from.
            return default;
        }
        
        /// <summary>
        /// Sets the uploaded meter image on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetUploadedMeter2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::Xamarin.Forms.ImageSource value)
        {
            // This setter is skipped without a page model.
            if (pageModel != null)
            {
                // It shares its target with SetUploadedMeter1, and the last write wins.
                pageModel.UploadedMeter = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext9(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the clear photo command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetClearPhotoCommand3(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This reads the shared clear command for the meter slot, with the same null guard.
            if (pageModel != null)
            {
                // It is the same instance that the other slots receive.
                return (pageModel.ClearPhotoCommand, true);
            }
            // The default tuple means the page model is absent.
            return default;
        }
        
        /// <summary>
        /// Sets the clear photo command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetClearPhotoCommand3(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // A missing page model turns this assignment into a no-op.
            if (pageModel != null)
            {
                // Replacing the command here changes it for every slot.
                pageModel.ClearPhotoCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext10(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the take photo command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetTakePhotoCommand3(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This reads the shared take photo command behind the same null guard.
            if (pageModel != null)
            {
                // Set is true even if the command itself is null.
                return (pageModel.TakePhotoCommand, true);
            }
            // This reports unset when there is no page model.
            return default;
        }
        
        /// <summary>
        /// Sets the take photo command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetTakePhotoCommand3(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // The assignment is dropped when no page model is bound.
            if (pageModel != null)
            {
                // It overwrites the command that all slots share.
                pageModel.TakePhotoCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext11(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the uploaded fuel image from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::Xamarin.Forms.ImageSource Value, bool Set) GetUploadedFuel1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // The fuel image has two readers, each guarding against a null page model.
            if (pageModel != null)
            {
                // The image stays null until a fuel photo is set, and the flag is still true.
                return (pageModel.UploadedFuel, true);
            }
            // False here comes only from a null page model.
            return default;
        }
        
        /// <summary>
        /// Sets the uploaded fuel image on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetUploadedFuel1(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::Xamarin.Forms.ImageSource value)
        {
            // A write without a page model is discarded.
            if (pageModel != null)
            {
                // SetUploadedFuel2 writes the same property, so the last write wins.
                pageModel.UploadedFuel = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext12(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the uploaded fuel image from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::Xamarin.Forms.ImageSource Value, bool Set) GetUploadedFuel2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This second fuel reader keeps the same null rule as the first.
            if (pageModel != null)
            {
                // It reads the same UploadedFuel as GetUploadedFuel1.
                return (pageModel.UploadedFuel, true);
            }
            // The result is (null, false) when no page model exists.
            return default;
        }
        
        /// <summary>
        /// Sets the uploaded fuel image on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetUploadedFuel2(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::Xamarin.Forms.ImageSource value)
        {
            // This setter does nothing without a page model.
            if (pageModel != null)
            {
                // It shares its target with SetUploadedFuel1.
                pageModel.UploadedFuel = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext13(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the clear photo command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetClearPhotoCommand4(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // This reads the shared clear command for the fuel slot.
            if (pageModel != null)
            {
                // It is the same instance the other slots are given.
                return (pageModel.ClearPhotoCommand, true);
            }
            // The default tuple marks the command as unset.
            return default;
        }
        
        /// <summary>
        /// Sets the clear photo command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetClearPhotoCommand4(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // A missing page model skips this write.
            if (pageModel != null)
            {
                // Replacing the command here affects all slots.
                pageModel.ClearPhotoCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext14(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the mileage reading from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (int Value, bool Set) GetMileageReading(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // Mileage is an int, so the Set flag is the only way to tell a real reading of 0 from
            // a missing page model.
            if (pageModel != null)
            {
                // A reading of 0 returns (0, true), which callers must treat as a value and not as
                // absence.
                return (pageModel.MileageReading, true);
            }
            // The default tuple is (0, false), and its Value of 0 must not be used as a mileage.
            return default;
        }
        
        /// <summary>
        /// Sets the mileage reading on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetMileageReading(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, int value)
        {
            // The entered mileage is lost if no page model is bound yet.
            if (pageModel != null)
            {
                // This accepts any int, including 0 and negative values, because no range check is
                // applied here.
                pageModel.MileageReading = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext15(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
        
        /// <summary>
        /// Gets the next page command from the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static (global::System.Windows.Input.ICommand Value, bool Set) GetNextPageCommand(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel)
        {
            // The next page command is read only when a page model exists.
            if (pageModel != null)
            {
                // A null command with Set true leaves the control bound but with nothing to
                // execute.
                return (pageModel.NextPageCommand, true);
            }
            // This returns (null, false) when there is no page model.
            return default;
        }
        
        /// <summary>
        /// Sets the next page command on the page model.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <param name="value">The value.</param>
        private static void SetNextPageCommand(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel, global::System.Windows.Input.ICommand value)
        {
            // The assignment is skipped without a page model.
            if (pageModel != null)
            {
                // This replaces the command the page model uses to move on.
                pageModel.NextPageCommand = value;
            }
        }
        
        /// <summary>
        /// Returns the page model as the binding source.
        /// </summary>
        /// <param name="pageModel">The page model.</param>
        /// <returns></returns>
        private static object GetBindingContext16(global::LorbeTra.Mobile.PageModel.Rental.UploadCarPicturesPageModel pageModel) => pageModel;
    }
}
