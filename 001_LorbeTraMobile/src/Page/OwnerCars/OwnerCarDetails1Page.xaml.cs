/*
 * Code-behind for a car-details entry form that styles entry borders on focus changes, clears
 * per-field validation errors on the bound page model, and restricts the plate-number entry to
 * upper-case letters and digits. Field identity comes from each entry's ClassId, and the border
 * belongs to the entry's PancakeView parent.
 */
using System;
using System.Text.RegularExpressions;
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerCarDetails1Page : ContentPage
    {
        public OwnerCarDetails1Page()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Highlights the parent border and clears only the page model's error for the field whose
        /// ClassId matches; any other ClassId just gets the highlight.
        /// </summary>
        void EntryField_Focused(System.Object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                var pageModel = BindingContext as OwnerCarDetails1PageModel;

                PancakeView containerView = entry.Parent as PancakeView;
                if (containerView != null)
                {
                    containerView.Border.Color = Utils.GetOwnerPrimaryBackgroundColor();
                }

                if (entry.ClassId == "CarPlateNo")
                {
                    pageModel.CarPlateNoError = null;
                }
                else if (entry.ClassId == "YearManufacture")
                {
                    pageModel.YearManufactureError = null;
                }
                else if (entry.ClassId == "CarBrand")
                {
                    pageModel.CarBrandError = null;
                }
                else if (entry.ClassId == "CarBodyType")
                {
                    pageModel.CarBodyTypeError = null;
                }
                else if (entry.ClassId == "CarModel")
                {
                    pageModel.CarModelError = null;
                }
                else if (entry.ClassId == "CarMileage")
                {
                    pageModel.CarMileageError = null;
                }
            }
        }

        /// <summary>
        /// Filled entries return early and keep the highlight colour; only an empty entry reverts
        /// to the secondary border colour.
        /// </summary>
        void EntryField_UnFocused(System.Object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                if (!string.IsNullOrEmpty(((Entry)sender).Text))
                {
                    return;
                }

                PancakeView containerView = entry.Parent as PancakeView;
                if (containerView != null)
                {
                    containerView.Border.Color = Utils.GetSecondaryEntryBorderColor();
                }
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so navigation is blocked while the popup
        /// check reports true.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return PopupUtils.CheckIsALoadingPopup();
        }

        /// <summary>
        /// Assigning Text raises TextChanged again, so the result is checked again on each pass.
        /// </summary>
        void CarPlateNo_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                // A letters-and-digits text is upper-cased; otherwise the last character is
                // dropped, e.g. "ab" becomes "AB" and "AB-" becomes "AB".
                bool isAlnum = Regex.IsMatch(e.NewTextValue, @"^[a-zA-Z0-9]+$");

                if (e.NewTextValue.Length > 0)
                {

                    ((Entry)sender).Text = isAlnum
                             ? e.NewTextValue.ToUpper()
                             : e.NewTextValue.Remove(e.NewTextValue.Length - 1);
                }
            }
        }
    }
}
