using System;
using LiftHeight = Zalvazo.Devices.Sensors.PLN2036.LiftHeight;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for LiftHeight_PLN2036.xaml
	/// </summary>
	public partial class LiftHeight_PLN2036 : UserControl
	{
		#region Member variables.

		private Thickness m_imageMargin = new Thickness();

		#endregion
		#region Constructor.

		public LiftHeight_PLN2036()
		{
			InitializeComponent();

			// One GUID per instance keeps the five buttons exclusive with each other but not with
			// buttons in other copies of this control.
			string radioGuid = Guid.NewGuid().ToString();
			w_liftOffHeight200.GroupName = radioGuid;
			w_liftOffHeight350.GroupName = w_liftOffHeight200.GroupName;
			w_liftOffHeight500.GroupName = w_liftOffHeight200.GroupName;
			w_liftOffHeight700.GroupName = w_liftOffHeight200.GroupName;
			w_liftOffHeight1000.GroupName = w_liftOffHeight200.GroupName;
		}

		#endregion
		#region Events.

		/// <summary>
		/// Only Checked is subscribed, so setting Value to OFF, which just unchecks buttons, raises
		/// no event.
		/// </summary>
		public event RoutedEventHandler LiftHeightChanged
		{
			add
			{
				w_liftOffHeight200.Checked += value;
				w_liftOffHeight350.Checked += value;
				w_liftOffHeight500.Checked += value;
				w_liftOffHeight700.Checked += value;
				w_liftOffHeight1000.Checked += value;
			}
			remove
			{
				w_liftOffHeight200.Checked -= value;
				w_liftOffHeight350.Checked -= value;
				w_liftOffHeight500.Checked -= value;
				w_liftOffHeight700.Checked -= value;
				w_liftOffHeight1000.Checked -= value;
			}
		}

		#endregion
		#region Properties.

		[Category("LiftHeight")]
		public LiftHeight.Distance Value
		{
			// OFF is returned when no button is checked; the checks run in ascending height order.
			get
			{
				LiftHeight.Distance e_value = LiftHeight.Distance.OFF;
				if (w_liftOffHeight200.IsChecked == true)
				{
					e_value = LiftHeight.Distance.TWO_MM;
				}
				else if (w_liftOffHeight350.IsChecked == true)
				{
					e_value = LiftHeight.Distance.THREE_POINT_FIVE_MM;
				}
				else if (w_liftOffHeight500.IsChecked == true)
				{
					e_value = LiftHeight.Distance.FIVE_MM;
				}
				else if (w_liftOffHeight700.IsChecked == true)
				{
					e_value = LiftHeight.Distance.SEVEN_MM;
				}
				else if (w_liftOffHeight1000.IsChecked == true)
				{
					e_value = LiftHeight.Distance.TEN_MM;
				}
				return( e_value );
			}
			set
			{
				switch( value )
				{
					case LiftHeight.Distance.TWO_MM:
					{
						w_liftOffHeight200.IsChecked = true;
					} break;
					case LiftHeight.Distance.THREE_POINT_FIVE_MM:
					{
						w_liftOffHeight350.IsChecked = true;
					} break;
					case LiftHeight.Distance.FIVE_MM:
					{
						w_liftOffHeight500.IsChecked = true;
					} break;
					case LiftHeight.Distance.SEVEN_MM:
					{
						w_liftOffHeight700.IsChecked = true;
					} break;
					case LiftHeight.Distance.TEN_MM:
					{
						w_liftOffHeight1000.IsChecked = true;
					} break;
					// OFF clears every button, the only way to reach a state with nothing checked,
					// and redraws the image itself as unchecking raises no Checked; any value
					// without a case leaves the current selection as it is.
					case LiftHeight.Distance.OFF:
					{
						w_liftOffHeight200.IsChecked = false;
						w_liftOffHeight350.IsChecked = false;
						w_liftOffHeight500.IsChecked = false;
						w_liftOffHeight700.IsChecked = false;
						w_liftOffHeight1000.IsChecked = false;
						UpdateUi();
					} break;
				}
			}
		}

		[Category("LiftHeight")]
		public ImageSource Image
		{
			get{ return w_image.Source; }
			set{ w_image.Source = value; }
		}

		[Category("LiftHeight")]
		public Thickness ImageMargin
		{
			get{ return m_imageMargin; }
			set
			{
				m_imageMargin = value;
				UpdateUi();
			}
		}

		#endregion
		#region Methods.

		/// <summary>
		/// Maps the chosen height to millimetres, doubles it, and adds that to the bottom margin.
		/// Example: 3.5 mm gives a lift of 7; OFF gives 0.
		/// </summary>
		private void UpdateUi()
		{
			// Update the head image height setting based on the value.
			double d_height = 0;
			switch( Value )
			{
				case LiftHeight.Distance.TWO_MM:
				{
					d_height = 2;
				} break;
				case LiftHeight.Distance.THREE_POINT_FIVE_MM:
				{
					d_height = 3.5;
				} break;
				case LiftHeight.Distance.FIVE_MM:
				{
					d_height = 5;
				} break;
				case LiftHeight.Distance.SEVEN_MM:
				{
					d_height = 7;
				} break;
				case LiftHeight.Distance.TEN_MM:
				{
					d_height = 10;
				} break;
			}
			// Fixed factor of 2, unlike the slider controls, which use a settable
			// DistanceMultiplier.
			d_height *= 2; // distance multiplier.

			// Adjust the image offset based on our value.
			w_image.Margin = new Thickness( ImageMargin.Left, ImageMargin.Top,
				ImageMargin.Right, ImageMargin.Bottom + d_height );
		}

		#endregion

		/// <summary>
		/// Shared by all five buttons; unchecking a button doesn't call it, so the Value setter
		/// redraws the image for OFF.
		/// </summary>
		private void Event_LiftOffHeight_Checked( object sender, RoutedEventArgs e )
		{
			UpdateUi();
		}
	}
}
