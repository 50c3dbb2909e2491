/*
 * A table cell that shows a caption and a numeric value with a stepper, adjusting font size and
 * padding per platform when built. Label and Value are bindable properties, while Minimum, Maximum
 * and Increment pass straight through to the stepper control.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RecitationHelperX.Utilities;

namespace RecitationHelperX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StepperCell : ViewCell
	{
		public StepperCell ()
		{
			InitializeComponent ();

			// On macOS both labels get 13-point text.
			if (Device.RuntimePlatform == Device.macOS)
				labelLabel.FontSize = labelValue.FontSize = 13;
			if (DeviceUtility.WiderHorizontalCellPaddingOniOS)
			{
				var padding = stackLayout.Padding;
				// Adds 4 to the left and right padding only, so a side padding of 16 becomes 20.
				stackLayout.Padding = new Thickness (padding.Left + 4, padding.Top, padding.Right + 4, padding.Bottom);
			}
		}

		#region Properties

		public static readonly BindableProperty LabelProperty = BindableProperty.Create
			(
				propertyName: "Label",
				returnType: typeof(String),
				declaringType: typeof(StepperCell),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay
			);
		public String Label
		{
			get { return (String) GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Binds two-way by default, so changes made in the cell can reach the bound source.
		/// </summary>
		public static readonly BindableProperty ValueProperty = BindableProperty.Create
			(
				propertyName: "Value",
				returnType: typeof(double),
				declaringType: typeof(StepperCell),
				defaultValue: 0.0,
				defaultBindingMode: BindingMode.TwoWay
			);
		public double Value
		{
			get { return (double) GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// These plain properties can't be bound.
		/// </summary>
		public double Minimum { get { return stepper.Minimum; } set { stepper.Minimum = value; } }
		public double Maximum { get { return stepper.Maximum; } set { stepper.Maximum = value; } }
		public double Increment { get { return stepper.Increment; } set { stepper.Increment = value; } }

		#endregion
	}
}
