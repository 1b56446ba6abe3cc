/*
 * A WPF control that maps four poll-rate radio buttons to and from a PollRate.Hz value, with a
 * per-instance group name keeping them exclusive.
 */
namespace Zalvazo.Branding.Mainstream
{
	using System.Windows;
	using System.Windows.Controls;
	using System;

	using Zalvazo.Devices.Sensors;

	public partial class PollRate : UserControl
	{
		/// <summary>
		/// The handler is attached to all four buttons' Checked events and fires for whichever
		/// becomes checked.
		/// </summary>
		public event RoutedEventHandler PollRateChanged
		{
			add
			{
				w_125Radio.Checked += value;
				w_250Radio.Checked += value;
				w_500Radio.Checked += value;
				w_1000Radio.Checked += value;
			}
			remove
			{
				w_125Radio.Checked -= value;
				w_250Radio.Checked -= value;
				w_500Radio.Checked -= value;
				w_1000Radio.Checked -= value;
			}
		}

		public Zalvazo.Devices.Sensors.PollRate.Hz Value
		{
			get
			{
				// Zero is returned when no button is checked; buttons are tested from 125 up, so
				// the first checked one wins.
				Zalvazo.Devices.Sensors.PollRate.Hz value = 0;

				if (w_125Radio.IsChecked.Value == true)
				{
					value = Zalvazo.Devices.Sensors.PollRate.Hz.Int125;
				}
				else if (w_250Radio.IsChecked.Value == true)
				{
					value = Zalvazo.Devices.Sensors.PollRate.Hz.Int250;
				}
				else if (w_500Radio.IsChecked.Value == true)
				{
					value = Zalvazo.Devices.Sensors.PollRate.Hz.Int500;
				}
				else if (w_1000Radio.IsChecked.Value == true)
				{
					value = Zalvazo.Devices.Sensors.PollRate.Hz.Int1000;
				}

				return value;
			}
			set
			{
				// Only the matching button is checked and the shared group unchecks the others; a
				// value outside the four cases changes nothing.
				switch (value)
				{
					case Zalvazo.Devices.Sensors.PollRate.Hz.Int125:
						w_125Radio.IsChecked = true;
						break;
					case Zalvazo.Devices.Sensors.PollRate.Hz.Int250:
						w_250Radio.IsChecked = true;
						break;
					case Zalvazo.Devices.Sensors.PollRate.Hz.Int500:
						w_500Radio.IsChecked = true;
						break;
					case Zalvazo.Devices.Sensors.PollRate.Hz.Int1000:
						w_1000Radio.IsChecked = true;
						break;
				}
			}
		}

		public PollRate()
		{
			InitializeComponent();

			// A new GUID per instance stops these buttons grouping with another PollRate control's
			// buttons.
			string radioGuid = Guid.NewGuid().ToString();
			w_125Radio.GroupName = radioGuid;
			w_250Radio.GroupName = radioGuid;
			w_500Radio.GroupName = radioGuid;
			w_1000Radio.GroupName = radioGuid;
		}
	}
}
