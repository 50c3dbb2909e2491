/*
 * A table cell that shows a label beside a picker and exposes the picked string as a two-way
 * bindable value. SelectedValue and the picker's SelectedIndex keep each other in step: setting
 * the value looks up its position in Items, and a pick by the user writes that item back. Items is
 * the picker's own list, so entries given as XAML content go straight into the picker.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RecitationHelperX.Utilities;

namespace RecitationHelperX.Views
{
    [ContentProperty(nameof(Items))]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerCell : ViewCell
    {
        public PickerCell()
        {
            InitializeComponent();
            if (Device.RuntimePlatform == "macOS") label.FontSize = 13d;
            if (DeviceUtility.WiderHorizontalCellPaddingOniOS)
            {
                // Thickness is a struct, so a new one is built: the left and right padding grow by
                // 4 each, for example from 10 to 14, while top and bottom stay the same.
                var padding = stackLayout.Padding;
                stackLayout.Padding = new Thickness(
                                        padding.Left + 4,
                                        padding.Top,
                                        padding.Right + 4,
                                        padding.Bottom);
            }
        }

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(
                nameof(Label), typeof(string), typeof(PickerCell));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create(
                nameof(SelectedValue), typeof(string), typeof(PickerCell),
                propertyChanged: (sender, oldValue, newValue) =>
                {
                    var pickerCell = (PickerCell)sender;
                    // A value missing from Items gives an IndexOf result of -1, so the picker
                    // shows no selection, just as it does for null.
                    pickerCell.picker.SelectedIndex
                        = newValue == null ? -1 : pickerCell.Items.IndexOf((string)newValue);
                },
                defaultBindingMode: BindingMode.TwoWay);

        public string SelectedValue
        {
            get => (string)GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public IList<string> Items => picker.Items;

        /// <summary>
        /// An index of -1 means nothing is selected and maps to null. Any other index maps to its
        /// item, which the two-way binding passes on to the bound source.
        /// </summary>
        void picker_SelectedIndexChanged(object sender, System.EventArgs e)
            => SelectedValue = picker.SelectedIndex > -1 ? Items[picker.SelectedIndex] : null;
    }
}
