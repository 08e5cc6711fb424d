/*
 * Builds one tile of a damage-photo list in code: a styled frame holding a camera icon, the
 * uploaded image and a clear icon, all bound to the tile's item. Tapping the frame or the clear
 * icon runs the upload or clear command on the binding context of the element named
 * "CarDamagesSL", passing the tile's item. Named elements and resources are looked up through
 * parentValues, so that array must be set before LoadDataTemplate runs; a failed lookup throws.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.Trips
{
	public partial class RenterUploadDamagedPhotoPage : ContentPage
	{
		private sealed partial class gj
		{
			/// <summary>
			/// Searched front to back by both lookups, and the first match wins.
			/// </summary>
			internal object[] parentValues;
			internal RenterUploadDamagedPhotoPage root;

			internal object LoadDataTemplate()
			{
				var frame = new PancakeView
				{
					Style = (Style)FindResource("UploadPictureFrame")
				};

				var uploadTap = new TapGestureRecognizer();
				uploadTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.UploadImageCommand", source: FindByName("CarDamagesSL")));
				// The "." path passes the tile's whole bound item to the command, so the handler
				// knows which damage entry was tapped.
				uploadTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				frame.GestureRecognizers.Add(uploadTap);

				var grid = new Grid();

				var cameraIcon = new Image
				{
					Source = "ic_camera"
				};
				// Visibility follows the converter's result for UploadedMedia, so it updates
				// whenever that property changes.
				cameraIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("UploadedMedia", converter: (IValueConverter)FindResource("IsNullOrEmptyConverter")));
				cameraIcon.HeightRequest = 20;
				cameraIcon.WidthRequest = 20;
				cameraIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
				cameraIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
				grid.Children.Add(cameraIcon);

				var uploadedImage = new CachedImage();
				uploadedImage.SetBinding(CachedImage.SourceProperty, new Binding("UploadedMedia"));
				uploadedImage.HorizontalOptions = LayoutOptions.FillAndExpand;
				uploadedImage.Aspect = Aspect.AspectFill;
				uploadedImage.DownsampleToViewSize = true;
				// All children share the grid's single cell, and later children are drawn on top,
				// so the image covers the camera icon and the clear icon sits above both.
				grid.Children.Add(uploadedImage);

				var clearIcon = new Image
				{
					Source = "ic_round_cross",
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(10),
					HeightRequest = 35,
					WidthRequest = 35
				};
				clearIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("UploadedMedia", converter: (IValueConverter)FindResource("MultiConverter")));

				var clearTap = new TapGestureRecognizer();
				clearTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ClearImageCommand", source: FindByName("CarDamagesSL")));
				clearTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				clearIcon.GestureRecognizers.Add(clearTap);
				grid.Children.Add(clearIcon);

				frame.Content = grid;
				return frame;
			}

			private object FindByName(string name)
			{
				foreach (var parent in parentValues)
				{
					// Parents that are not bindable or carry no name scope are skipped, and a null
					// result moves on to the next parent.
					if (parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
					{
						var value = scope.FindByName(name);
						if (value != null)
							return value;
					}
				}
				throw new InvalidOperationException($"Can not find the object referenced by `{name}`");
			}

			private object FindResource(string key)
			{
				foreach (var parent in parentValues)
				{
					// For each parent, its own resources are checked before the next parent is
					// tried.
					if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
						return value;
					if (parent is Application application && application.Resources.TryGetValue(key, out var applicationValue))
						return applicationValue;
				}
				// If no parent holds the key, the running application's resources are the last
				// place checked before the KeyNotFoundException.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var currentValue))
					return currentValue;
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
