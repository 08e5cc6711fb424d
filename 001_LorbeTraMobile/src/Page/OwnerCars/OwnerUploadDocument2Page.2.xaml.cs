using System;
using LorbeTra.Mobile.PageModel.OwnerCars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerUploadDocument2Page : ContentPage
    {
        public OwnerUploadDocument2Page()
        {
            BuildLayout();
        }

        private void BuildLayout()
        {
            var backButton = new Button { HorizontalOptions = LayoutOptions.Start };
            backButton.SetBinding(Button.CommandProperty, nameof(OwnerUploadDocument2PageModel.BackCommand));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(16),
                    Spacing = 16,
                    Children =
                    {
                        backButton,
                        BuildPhotoSection(nameof(OwnerUploadDocument2PageModel.IsShowingCoverPhotoError), nameof(OwnerUploadDocument2PageModel.UploadedCoverPhoto), true),
                        BuildPhotoSection(nameof(OwnerUploadDocument2PageModel.IsShowingExFrontError), nameof(OwnerUploadDocument2PageModel.UploadedExFront), false),
                        BuildPhotoSection(nameof(OwnerUploadDocument2PageModel.IsShowingExLeftError), nameof(OwnerUploadDocument2PageModel.UploadedExLeft), false),
                        BuildPhotoSection(nameof(OwnerUploadDocument2PageModel.IsShowingExBackError), nameof(OwnerUploadDocument2PageModel.UploadedExBack), false),
                        BuildPhotoSection(nameof(OwnerUploadDocument2PageModel.IsShowingExRightError), nameof(OwnerUploadDocument2PageModel.UploadedExRight), false)
                    }
                }
            };
        }

        /// <summary>
        /// The paths are property names on the page model, which must be the binding context.
        /// </summary>
        private static View BuildPhotoSection(string errorPath, string photoPath, bool hasPlaceholder)
        {
            var takePhoto = new TapGestureRecognizer();
            // Every slot binds the same command with no parameter, so the slot is not passed in.
            takePhoto.SetBinding(TapGestureRecognizer.CommandProperty, nameof(OwnerUploadDocument2PageModel.TakePhotoCommand));

            var errorLabel = new Label { TextColor = Color.Red };
            // Shown only while the bound error flag is true; the label has no text of its own.
            errorLabel.SetBinding(IsVisibleProperty, errorPath);

            var photo = new Image { Aspect = Aspect.AspectFill, HeightRequest = 180 };
            photo.SetBinding(Image.SourceProperty, photoPath);
            // Hides the image while its photo is null, leaving the placeholder or the empty
            // 180-high area to take the tap.
            photo.Triggers.Add(VisibilityWhenEmpty(typeof(Image), photoPath, false));

            var photoArea = new Grid { HeightRequest = 180 };
            if (hasPlaceholder)
            {
                // Starts hidden and is shown only by the trigger while the cover photo is null;
                // without the trigger it would never appear.
                var placeholder = new BoxView { Color = Color.LightGray, IsVisible = false };
                placeholder.Triggers.Add(VisibilityWhenEmpty(typeof(BoxView), photoPath, true));
                photoArea.Children.Add(placeholder);
            }
            // Added after the placeholder so that in the shared grid cell the image draws on top.
            photoArea.Children.Add(photo);
            // The tap sits on the grid rather than the image, so it still works while the image is
            // hidden.
            photoArea.GestureRecognizers.Add(takePhoto);

            var clearButton = new Button { HorizontalOptions = LayoutOptions.End };
            clearButton.SetBinding(Button.CommandProperty, nameof(OwnerUploadDocument2PageModel.ClearPhotoCommand));

            return new StackLayout
            {
                Spacing = 8,
                Children =
                {
                    photoArea,
                    errorLabel,
                    clearButton
                }
            };
        }

        /// <summary>
        /// Returns a trigger that sets IsVisible to the given value while the bound photo is null,
        /// and undoes it once a photo is set, so the image and placeholder switch together.
        /// </summary>
        private static DataTrigger VisibilityWhenEmpty(Type targetType, string photoPath, bool visible)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(photoPath),
                Value = null
            };
            trigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = visible });
            return trigger;
        }
    }
}
