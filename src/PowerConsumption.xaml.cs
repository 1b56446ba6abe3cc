/*
 * A WPF control that maps four power-level radio buttons to and from a PowerConsumption.PowerLevel
 * value and can relabel them with upper-cased localized text. The buttons share a per-instance
 * group name, so checking one unchecks the rest.
 */
namespace Zalvazo.Branding.Mainstream
{
	using System.Windows;
	using System.Windows.Controls;
	using System;

	using Zalvazo.Devices.Sensors;

	public partial class PowerConsumption : UserControl
	{
		/// <summary>
		/// Attaches the handler to each of the four buttons' Checked events.
		/// </summary>
		public event RoutedEventHandler PowerLevelChanged
		{
			add
			{
				w_powerHighRadio.Checked += value;
				w_powerMediumRadio.Checked += value;
				w_powerLowRadio.Checked += value;
				w_powerFullRadio.Checked += value;
			}
			remove
			{
				w_powerHighRadio.Checked -= value;
				w_powerMediumRadio.Checked -= value;
				w_powerLowRadio.Checked -= value;
				w_powerFullRadio.Checked -= value;
			}
		}

		public Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel Value
		{
			get
			{
				// -1 is the result when no button is checked.
				Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel value = (Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel)(-1);

				// Precedence: High, Medium, Low, Full.
				if (w_powerHighRadio.IsChecked == true)
				{
					value = Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.High;
				}
				else if (w_powerMediumRadio.IsChecked == true)
				{
					value = Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.Medium;
				}
				else if (w_powerLowRadio.IsChecked == true)
				{
					value = Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.Low;
				}
				else if (w_powerFullRadio.IsChecked == true)
				{
					value = Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.Full;
				}

				return value;
			}
			set
			{
				// Setting a named level checks only its button and lets the group clear the
				// others.
				switch (value)
				{
					case Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.Full:
						w_powerFullRadio.IsChecked = true;
						break;
					case Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.High:
						w_powerHighRadio.IsChecked = true;
						break;
					case Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.Low:
						w_powerLowRadio.IsChecked = true;
						break;
					case Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.Medium:
						w_powerMediumRadio.IsChecked = true;
						break;
					// Any other value, such as the -1 the getter returns, clears all four buttons.
					default:
						w_powerFullRadio.IsChecked = false;
						w_powerHighRadio.IsChecked = false;
						w_powerLowRadio.IsChecked = false;
						w_powerMediumRadio.IsChecked = false;
						break;
				}
			}
		}

		public PowerConsumption()
		{
			InitializeComponent();

			// A GUID group name confines exclusivity to this instance's four buttons.
			string radioGuid = Guid.NewGuid().ToString();
			w_powerFullRadio.GroupName = radioGuid;
			w_powerHighRadio.GroupName = radioGuid;
			w_powerMediumRadio.GroupName = radioGuid;
			w_powerLowRadio.GroupName = radioGuid;
		}

		/// <summary>
		/// The constructor does not call this, so the buttons keep their initial content until a
		/// caller does.
		/// </summary>
		public void ApplyLocalizationStrings()
		{
			w_powerHighRadio.Content = Pr0fileEditorForms.Localize.High.ToUpper();
			w_powerMediumRadio.Content = Pr0fileEditorForms.Localize.Medium.ToUpper();
			w_powerLowRadio.Content = Pr0fileEditorForms.Localize.Low.ToUpper();
			w_powerFullRadio.Content = Pr0fileEditorForms.Localize.Full.ToUpper();
		}
	}
}
