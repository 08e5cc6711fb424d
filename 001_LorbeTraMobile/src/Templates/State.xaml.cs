/*
 * Defines a grid loaded from compiled XAML that exposes an image, a description, a description
 * colour, a command caption and a command as bindable properties. Each property's setter returns
 * early when the new value equals the current one. Otherwise it stores the value and raises a
 * change notification.
 */
using System;
using System.Windows.Input;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class State : Grid
    {
        /// <summary>
        /// ImageSource defaults to null and is the only one of these properties declared TwoWay, so
        /// a binding on it can push changes back to its source.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
          BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(State), null, BindingMode.TwoWay);

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set
            {
                // Skipping an equal value avoids a redundant SetValue and PropertyChanged. Called
                // without an argument, OnPropertyChanged reports this property's own name.
                if (Equals(ImageSource, value))
                {
                    return;
                }

                // Bindings and styles write through SetValue directly, so only assignments made in
                // code pass through this equality check.
                SetValue(ImageSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty DescriptionProperty =
         BindableProperty.Create(nameof(Description), typeof(string), typeof(State), string.Empty, BindingMode.OneWay);

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set
            {
                // The comparison is ordinal, so two values that differ only in letter case count
                // as a change and are stored.
                if (string.Equals(Description, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DescriptionProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The colour is typed as a string, defaulting to empty, rather than as a Color.
        /// </summary>
        public static readonly BindableProperty DescriptionTextColorProperty =
         BindableProperty.Create(nameof(DescriptionTextColor), typeof(string), typeof(State), string.Empty, BindingMode.OneWay);

        public string DescriptionTextColor
        {
            get => (string)GetValue(DescriptionTextColorProperty);
            set
            {
                if (string.Equals(DescriptionTextColor, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DescriptionTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CommandTextProperty =
         BindableProperty.Create(nameof(CommandText), typeof(string), typeof(State), string.Empty, BindingMode.OneWay);

        public string CommandText
        {
            get => (string)GetValue(CommandTextProperty);
            set
            {
                if (string.Equals(CommandText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(CommandTextProperty, value);
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Command defaults to null. Because the setter compares with Equals, assigning the same
        /// command instance again does nothing.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
          BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(State), default(ICommand), BindingMode.OneWay);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public State()
        {
            // InitializeComponent loads the compiled XAML and must run before any named child
            // element is used.
            InitializeComponent();            
        }
    }
}
