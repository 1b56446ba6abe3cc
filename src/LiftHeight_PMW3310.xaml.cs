/*
 * Lets the user choose between a dynamic and a calibrated lift-height mode, and in calibrated mode
 * set a height in millimetres on a slider. Dynamic mode disables the slider and calibrated mode
 * enables it. Slider changes, new ImageMargin values and template application each call UpdateUi,
 * which writes the slider title and raises the image by Value times DistanceMultiplier. The mode
 * button labels come from Localize and are upper-cased when ToUpper is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Pr0fileEditorForms;
using System.ComponentModel;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for LiftHeight_PMW3310.xaml
	/// </summary>
	public partial class LiftHeight_PMW3310 : UserControl
	{
		#region Member variables.

		private Thickness m_imageMargin = new Thickness();
		/// <summary>
		/// Controls whether the mode labels are upper-cased; its setter reapplies the labels at
		/// once.
		/// </summary>
		private bool m_toUpper = false;

		#endregion
		#region Constructor.

		public LiftHeight_PMW3310()
		{
			InitializeComponent();

			w_heightSlider.Slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>( Event_Slider_ValueChanged );

			// A new GUID as the group name makes the two mode buttons exclude each other without
			// grouping them with buttons in other instances of this control.
			w_calibrated.GroupName = Guid.NewGuid().ToString();
			w_dynamic.GroupName = w_calibrated.GroupName;
		}

		#endregion
		#region Events.

		/// <summary>
		/// Raised by whichever button becomes checked, so handlers must read IsDynamic or
		/// IsCalibrated to learn the mode.
		/// </summary>
		public event RoutedEventHandler ModeChange
		{
			add{ w_dynamic.Checked += value; w_calibrated.Checked += value; }
			remove{ w_dynamic.Checked -= value; w_calibrated.Checked -= value; }
		}

		#endregion
		#region Properties.

		[Category("LiftHeight")]
		public ImageSource Image
		{
			get{ return w_image.Source; }
			set{ w_image.Source = value; }
		}

		[Category("LiftHeight")]
		public double Value
		{
			get{ return w_heightSlider.Value; }
			set{ w_heightSlider.Value = value; }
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

		[Category("LiftHeight")]
		public bool IsDynamic
		{
			// A null IsChecked counts as false, so both properties can read false before either
			// button has been checked.
			get{ return w_dynamic.IsChecked.GetValueOrDefault(); }
			// Setting false selects calibrated mode and setting true selects dynamic mode; neither
			// setter clears both buttons.
			set{ SetCalibrated( !value ); }
		}

		[Category("LiftHeight")]
		public bool IsCalibrated
		{
			get{ return w_calibrated.IsChecked.GetValueOrDefault(); }
			set{ SetCalibrated( value ); }
		}

		[Category("LiftHeight")]
		public double Minimum
		{
			get{ return w_heightSlider.Minimum; }
			set{ w_heightSlider.Minimum = value; }
		}

		[Category("LiftHeight")]
		public double Maximum
		{
			get{ return w_heightSlider.Maximum; }
			set{ w_heightSlider.Maximum = value; }
		}

		[Category("LiftHeight")]
		public string MinimumText
		{
			get{ return w_heightSlider.MinimumText; }
			set{ w_heightSlider.MinimumText = value; }
		}

		[Category("LiftHeight")]
		public string MaximumText
		{
			get{ return w_heightSlider.MaximumText; }
			set{ w_heightSlider.MaximumText = value; }
		}

		[Category("LiftHeight")]
		public bool ToUpper
		{
			get{ return m_toUpper; }
			set
			{
				m_toUpper = value;
				ApplyLocalizationStrings();
			}
		}

		/// <summary>
		/// Defaults to 0, which leaves the image unmoved; setting it does not redraw by itself.
		/// </summary>
		[Category("LiftHeight")]
		public double DistanceMultiplier{ get; set; }

		#region Backwards compatibility properties.

		public LabeledSlider Slider
		{
			get{ return w_heightSlider; }
		}

		#endregion

		#endregion
		#region Methods
		#region System methods.

		/// <summary>
		/// If we catch this event, we can update the UI after the framework
		/// renders all our templates.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Refreshes the labels, title and image margin once the template is applied, so they
			// match any properties set before then.
			ApplyLocalizationStrings();
			UpdateUi();
		}

		#endregion
		#region Helper.

		public void ApplyLocalizationStrings()
		{
			if( ToUpper )
			{
				w_dynamic.Content = Localize.Dynamic.ToUpper();
				w_calibrated.Content = Localize.Calibrated.ToUpper();
			}
			else
			{
				w_dynamic.Content = Localize.Dynamic;
				w_calibrated.Content = Localize.Calibrated;
			}
		}

		protected override void OnMouseWheel( MouseWheelEventArgs e )
		{
			w_heightSlider.SendMouseWheelArgs( e );
		}

		/// <summary>
		/// Only ever checks a button; the shared group name unchecks the other one.
		/// </summary>
		private void SetCalibrated( bool value )
		{
			if( value )
			{
				w_calibrated.IsChecked = true;
			}
			else
			{
				w_dynamic.IsChecked = true;
			}
		}

		/// <summary>
		/// Example: Value 1.234 is rounded to 1.23 and shown as "1.23 mm". The margin uses the
		/// unrounded value: base bottom 4 with multiplier 10 gives 16.34.
		/// </summary>
		private void UpdateUi()
		{
			// set our UI title.
			w_heightSlider.Title = string.Format( "{0:N2} mm", Math.Round( Value, 2 ) );

			// Adjust the image offset based on our value.
			w_image.Margin = new Thickness( ImageMargin.Left, ImageMargin.Top,
				ImageMargin.Right, ImageMargin.Bottom + (Value * DistanceMultiplier) );
		}

		#endregion

		private void Event_Slider_ValueChanged( object sender,
			RoutedPropertyChangedEventArgs<double> e )
		{
			UpdateUi();
		}

		/// <summary>
		/// Dynamic mode disables the slider but keeps its value, so switching back to calibrated
		/// restores the earlier height.
		/// </summary>
		private void Event_Dynamic_Checked( object sender,
			RoutedEventArgs e )
		{
			w_heightSlider.IsEnabled = false;
		}

		private void Event_Calibrated_Checked( object sender,
			RoutedEventArgs e )
		{
			w_heightSlider.IsEnabled = true;
		}


		#endregion
	}
}
