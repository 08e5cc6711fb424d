/*
 * Builds in code a scrolling form of car photo slots between back and next buttons, with every
 * control bound by property name to a page model that must be set as the binding context. Each
 * slot comes from one BuildPhotoSection call, which wires a tap on the photo area to the
 * take-photo command and a remove button to the clear command. Both commands receive the slot's
 * class id, so one pair of commands serves all fifteen slots. The slot's image and error label
 * follow the model's photo and error-flag properties, and VisibilityWhenEmpty supplies triggers
 * that switch between the photo and, for the cover slot, a gray placeholder when the photo
 * property is null.
 */
using System;
using LorbeTra.Mobile.PageModel.OwnerCars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerUploadDocument2Page : ContentPage
    {
        /// <summary>
        /// Bindings made here stay unresolved until a page model is set as the binding context, and
        /// nothing in this class sets it.
        /// </summary>
        public OwnerUploadDocument2Page()
        {
            BuildLayout();
        }

        private void BuildLayout()
        {
            var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
            // Binding paths come from nameof, so renaming a model property updates the path here
            // instead of leaving it silently unresolved.
            backButton.SetBinding(Button.CommandProperty, nameof(OwnerUploadDocument2PageModel.BackCommand));

            var nextButton = new Button { Text = "Next" };
            nextButton.SetBinding(Button.CommandProperty, nameof(OwnerUploadDocument2PageModel.NextPageCommand));

            // Child order is display order: back button, cover photo, eight exterior, four
            // interior, instrument panel, boot, then next. The first string in each call is the id
            // the model's commands receive, so it must match what the model expects.
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(16),
                    Spacing = 16,
                    Children =
                    {
                        backButton,
                        BuildPhotoSection("coverPhoto", nameof(OwnerUploadDocument2PageModel.IsShowingCoverPhotoError), nameof(OwnerUploadDocument2PageModel.UploadedCoverPhoto), true),
                        BuildPhotoSection("exterior_front", nameof(OwnerUploadDocument2PageModel.IsShowingExFrontError), nameof(OwnerUploadDocument2PageModel.UploadedExFront), false),
                        BuildPhotoSection("exterior_left", nameof(OwnerUploadDocument2PageModel.IsShowingExLeftError), nameof(OwnerUploadDocument2PageModel.UploadedExLeft), false),
                        BuildPhotoSection("exterior_rear", nameof(OwnerUploadDocument2PageModel.IsShowingExBackError), nameof(OwnerUploadDocument2PageModel.UploadedExBack), false),
                        BuildPhotoSection("exterior_right", nameof(OwnerUploadDocument2PageModel.IsShowingExRightError), nameof(OwnerUploadDocument2PageModel.UploadedExRight), false),
                        BuildPhotoSection("exterior_front_right", nameof(OwnerUploadDocument2PageModel.IsShowingExFrontRightError), nameof(OwnerUploadDocument2PageModel.UploadedExFrontRight), false),
                        BuildPhotoSection("exterior_front_left", nameof(OwnerUploadDocument2PageModel.IsShowingExFrontLeftError), nameof(OwnerUploadDocument2PageModel.UploadedExFrontLeft), false),
                        BuildPhotoSection("exterior_back_right", nameof(OwnerUploadDocument2PageModel.IsShowingExBackRightError), nameof(OwnerUploadDocument2PageModel.UploadedExBackRight), false),
                        BuildPhotoSection("exterior_back_left", nameof(OwnerUploadDocument2PageModel.IsShowingExBackLeftError), nameof(OwnerUploadDocument2PageModel.UploadedExBackLeft), false),
                        BuildPhotoSection("interior_dashboard", nameof(OwnerUploadDocument2PageModel.IsShowingInDashboardError), nameof(OwnerUploadDocument2PageModel.UploadedInDashborad), false),
                        BuildPhotoSection("interior_rearseat", nameof(OwnerUploadDocument2PageModel.IsShowingInBackError), nameof(OwnerUploadDocument2PageModel.UploadedInBackSeat), false),
                        BuildPhotoSection("interior_driverseat", nameof(OwnerUploadDocument2PageModel.IsShowingInDriverError), nameof(OwnerUploadDocument2PageModel.UploadedInDriverSeat), false),
                        BuildPhotoSection("interior_optional", nameof(OwnerUploadDocument2PageModel.IsShowingOptionalError), nameof(OwnerUploadDocument2PageModel.UploadedOptional), false),
                        BuildPhotoSection("instrument_panel", nameof(OwnerUploadDocument2PageModel.IsShowingPanelError), nameof(OwnerUploadDocument2PageModel.UploadedPanel), false),
                        BuildPhotoSection("boot", nameof(OwnerUploadDocument2PageModel.IsShowingBootError), nameof(OwnerUploadDocument2PageModel.UploadedBoot), false),
                        nextButton
                    }
                }
            };
        }

        /// <summary>
        /// The paths are property names on the page model, which must be the binding context. The
        /// slot's class id is the commands' parameter and names its tap targets.
        /// </summary>
        private static View BuildPhotoSection(string classId, string errorPath, string photoPath, bool hasPlaceholder)
        {
            // The parameter is fixed per slot, so tapping the cover slot sends "coverPhoto" to
            // TakePhotoCommand.
            var takePhoto = new TapGestureRecognizer { CommandParameter = classId };
            takePhoto.SetBinding(TapGestureRecognizer.CommandProperty, nameof(OwnerUploadDocument2PageModel.TakePhotoCommand));

            var errorLabel = new Label { TextColor = Color.Red };
            // Only visibility is bound, so the label shows whenever the model's error flag for
            // this slot is true.
            errorLabel.SetBinding(IsVisibleProperty, errorPath);

            var photo = new Image { Aspect = Aspect.AspectFill, HeightRequest = 180 };
            photo.SetBinding(Image.SourceProperty, photoPath);
            // The trigger hides the image while its bound photo is null. Once a value arrives the
            // trigger stops applying and IsVisible returns to its default of true.
            photo.Triggers.Add(VisibilityWhenEmpty(typeof(Image), photoPath, false));

            // UI tests can find the tap target by the class id. The remove button uses the same id
            // with "_clear" appended, as in "boot_clear".
            var photoArea = new Grid { HeightRequest = 180, AutomationId = classId };
            if (hasPlaceholder)
            {
                // The placeholder starts hidden, and its trigger shows it only while the photo is
                // null, the opposite of the image's trigger, so one of the two fills the area.
                // Only the cover slot passes true for hasPlaceholder.
                var placeholder = new BoxView { Color = Color.LightGray, IsVisible = false };
                placeholder.Triggers.Add(VisibilityWhenEmpty(typeof(BoxView), photoPath, true));
                photoArea.Children.Add(placeholder);
            }
            photoArea.Children.Add(photo);
            // The recognizer sits on the grid, not the image, so tapping still works while the
            // image is hidden in an empty slot.
            photoArea.GestureRecognizers.Add(takePhoto);

            var clearButton = new Button { Text = "Remove", AutomationId = classId + "_clear", CommandParameter = classId, HorizontalOptions = LayoutOptions.End };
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
        /// Each call returns a new trigger, so every element gets its own. targetType must match
        /// the element it is added to, as Image and BoxView do at the call sites.
        /// </summary>
        private static DataTrigger VisibilityWhenEmpty(Type targetType, string photoPath, bool visible)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(photoPath),
                Value = null
            };
            // IsVisibleProperty resolves to the VisualElement property inherited through
            // ContentPage, so the setter works on any view.
            trigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = visible });
            return trigger;
        }
    }
}
