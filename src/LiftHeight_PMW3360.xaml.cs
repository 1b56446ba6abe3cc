/*
 * A WPF control that lets the user pick one of three lift-off distances with radio buttons and
 * shows an image whose bottom margin grows with the chosen distance. The constructor collects and
 * tags the buttons, and Value maps between those tags and the selection. A newly checked button
 * runs UpdateUi and then raises ValueChangeEvent, while SetCALIBRATState relabels the first button
 * for the calibration state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zalvazo.Devices.Sensors.PMW3360;

namespace Zalvazo.Branding.Mainstream
{
	public partial class LiftHeight_PMW3360 : UserControl
	{
		public enum CALIBRATState
		{
			CALIBRATION,
			CALIBRATED,
			CALIBRATING
		};

		public delegate void ValueChangeHandler(LiftHeight.Distance val);

		public event ValueChangeHandler ValueChangeEvent;

		/// <summary>
		/// The handler is attached to every collected button's Checked event, so it runs for
		/// whichever button becomes checked.
		/// </summary>
		public event RoutedEventHandler LiftHeightChanged
		{
			add
			{
				foreach (RadioButton button in m_radios)
				{
					button.Checked += value;
				}
			}
			remove
			{
				foreach (RadioButton button in m_radios)
				{
					button.Checked -= value;
				}
			}
		}

		[System.ComponentModel.Category("LiftHeight")]
		public LiftHeight.Distance Value
		{
			get
			{
				// 255 is returned when no button is checked; UpdateUi then adds 510 to the bottom
				// margin.
				LiftHeight.Distance value = (LiftHeight.Distance)255;
				foreach (RadioButton element in m_radios)
				{
					if (element.IsChecked == true)
					{
						value = (LiftHeight.Distance)element.Tag;
						break;
					}
				}

				return value;
			}
			set
			{
				LiftHeight.Distance compareVal;
				// Buttons are unchecked in list order until the match is found; those after it are
				// left to the shared group, and with no match every button ends unchecked.
				foreach (RadioButton element in m_radios)
				{
					compareVal = (LiftHeight.Distance)element.Tag;
					if (compareVal == value)
					{
						element.IsChecked = true;
						break;
					}
					element.IsChecked = false;
				}
			}
		}

		[System.ComponentModel.Category("LiftHeight")]
		public ImageSource Image
		{
			get { return w_image.Source; }
			set { w_image.Source = value; }
		}

		private Thickness m_imageMargin = new Thickness();
		[System.ComponentModel.Category("LiftHeight")]
		public Thickness ImageMargin
		{
			get { return m_imageMargin; }
			set
			{
				m_imageMargin = value;
				UpdateUi();
			}
		}

		private CALIBRATState currentCalibrateState = CALIBRATState.CALIBRATION;

		private List<RadioButton> m_radios = new List<RadioButton>();
		public LiftHeight_PMW3360()
		{
			InitializeComponent();

			// A fresh GUID per instance keeps these buttons exclusive among themselves without
			// grouping them with another instance's buttons.
			string radioGuid = Guid.NewGuid().ToString();
			foreach (UIElement element in w_liftHeightStack.Children)
			{
				if (element is RadioButton)
				{
					m_radios.Add(element as RadioButton);
				}
			}

			foreach (RadioButton button in m_radios)
			{
				button.GroupName = radioGuid;
			}

			// The Value setter casts the tag of each button it passes, so every collected button
			// needs one.
			w_liftOffHeightOff.Tag = LiftHeight.Distance.Distance1;
			w_liftOffHeight2mm.Tag = LiftHeight.Distance.Distance2;
			w_liftOffHeight3mm.Tag = LiftHeight.Distance.Distance3;
		}

		public void SetCALIBRATState(CALIBRATState state)
		{
			currentCalibrateState = state;
			ApplyLocalizationStrings();
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			ApplyLocalizationStrings();
		}

		private void ApplyLocalizationStrings()
		{
			switch (currentCalibrateState)
			{
				case CALIBRATState.CALIBRATED:
					w_liftOffHeightOff.Content = Pr0fileEditorForms.Localize.Calibrated.ToUpper();
					break;
				case CALIBRATState.CALIBRATING:
					w_liftOffHeightOff.Content = Pr0fileEditorForms.Localize.Calibrating.ToUpper();
					break;
				case CALIBRATState.CALIBRATION:
					w_liftOffHeightOff.Content = Pr0fileEditorForms.Localize.Calibration.ToUpper();
					break;
			}
		}

		private void UpdateUi()
		{
			// Adds twice the selected Distance's numeric value to the bottom margin; a value of 2
			// over a bottom of 10 gives 14.
			w_image.Margin = new Thickness(ImageMargin.Left, ImageMargin.Top, ImageMargin.Right, ImageMargin.Bottom + ((int)Value * 2));
		}

		private void Event_LiftOffHeight_Checked(object sender, RoutedEventArgs e)
		{
			UpdateUi();

			if (ValueChangeEvent != null)
			{
				ValueChangeEvent(Value);
			}
		}
	}
}
