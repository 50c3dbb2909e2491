/*
 * A view cell whose layout comes from its compiled XAML, through InitializeComponent. It exposes
 * three bindable string properties, Label, Text and Placeholder, for that layout and its users to
 * bind to. None of them has a default value or a change callback, so each stays null until it is
 * set or bound.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryCell : ViewCell
    {
        public EntryCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with Xamarin.Forms' default OneWay binding mode. Label and Placeholder are
        /// created the same way.
        /// </summary>
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(EntryCell));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryCell));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(EntryCell));

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }
    }
}
