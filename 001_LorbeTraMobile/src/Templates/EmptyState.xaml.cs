/*
 * A Xamarin.Forms Grid control whose layout comes from compiled XAML and which exposes five
 * bindable properties (image, title, description, command text and command) for that layout and
 * its callers to bind to. Each CLR property reads and writes its BindableProperty, so values set
 * from XAML bindings and values set in code share the same store.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyState : Grid
    {
        /// <summary>
        /// ImageSource is the only property with a TwoWay default binding mode; the other four
        /// default to OneWay.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource),
                typeof(ImageSource), typeof(EmptyState), null, BindingMode.TwoWay);

        /// <summary>
        /// The string properties start as string.Empty and the command starts as null, so bindings
        /// see no text and no command until set.
        /// </summary>
        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description),
                typeof(string), typeof(EmptyState), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title),
                typeof(string), typeof(EmptyState), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty CommandTextProperty =
            BindableProperty.Create(nameof(CommandText),
                typeof(string), typeof(EmptyState), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command),
                typeof(ICommand), typeof(EmptyState), null, BindingMode.OneWay);

        public string CommandText
        {
            get => (string)GetValue(CommandTextProperty);
            set
            {
                // Bindings call SetValue directly and skip this setter, so the guard and the extra
                // notification apply only to assignments from code.
                if (CommandText == value)
                    return;
                SetValue(CommandTextProperty, value);
                // SetValue already raises PropertyChanged on a real change; this call raises it
                // once more, using the caller's member name.
                OnPropertyChanged();
            }
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                // The static Equals also handles a null on either side, so clearing or setting a
                // command from null never throws here.
                if (Equals(Command, value))
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set
            {
                if (Equals(ImageSource, value))
                    return;
                SetValue(ImageSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set
            {
                if (Description == value)
                    return;
                SetValue(DescriptionProperty, value);
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                if (Title == value)
                    return;
                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        public EmptyState()
        {
            InitializeComponent();
        }
    }
}
