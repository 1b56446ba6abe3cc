/*
 * Edits DPI settings split into numbered modes. Each mode has a DpiValues entry holding X, Y and
 * Linked, kept in m_dpiValues and selected by the 1-based DpiMode through a row of generated radio
 * buttons. Slider changes are snapped down to DpiStep and written into the current mode's entry.
 * They are reported through DpiChanged when the pointer is over the slider and the value moved.
 * Picking a mode raises DpiModeChanged and pushes that mode's entry back into the sliders and the
 * link checkbox. Captions come from Pr0fileEditorForms.Localize and can be forced to uppercase.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Interop;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Zalvazo.Branding.Mainstream;
using Zalvazo.Localization;
using PR0FILEEDITORFORMS = Pr0fileEditorForms;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for DpiControl.xaml
	/// </summary>
	public partial class DpiControl : UserControl
	{
		#region Constructors
		public DpiControl()
		{
			this.InitializeComponent();
			this.ApplyLocalizationStrings();
			// Add event handlers
			this.w_xAxisSlider.Slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(this.Event_XAxis_ValueChanged);
			this.w_yAxisSlider.Slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(this.Event_YAxis_ValueChanged);
		}
		#endregion

		#region Events

		// Event handler declaration
		public event EventHandler<DpiEventArgs> DpiChanged;
		public event EventHandler DpiModeChanged;
		#endregion

		#region Properties
		[Category("DPI Control")]
		[Description("Tells the control how to show the title.")]
		[DisplayName("Title Visibility")]
		public Visibility TitleVisibility
		{
			get { return this.w_title.Visibility; }
			set { this.w_title.Visibility = value; }
		}

		[Category("DPI Control")]
		[Description("The number of dpi modes supported")]
		[DisplayName("DPI Modes")]
		public uint DpiModes
		{
			get { return (uint)this.m_dpiValues.Length; }
			set
			{
				// Zero modes would leave CurrentDpiValues with no entry to index, so the value is
				// refused.
				if (value == 0)
				{
					throw new InvalidOperationException();
				}
                
				// Resizing discards every stored value, so set DpiModes before SetDpiValue and
				// IsAlwaysLinked. The radio buttons are rebuilt to match, and a selected mode that
				// no longer exists falls back to mode 1.
				this.m_dpiValues = new DpiValues[value];
				if (this.m_dpiMode > value) { this.m_dpiMode = 1; }

				// Add the radio buttons
				this.AddDpiModeControls();

				// Show the radio buttons
				if (value == 1)
				{
					// With a single mode there is nothing to choose, so the buttons and their
					// label are hidden.
					this.w_dpiModeStack.Visibility = Visibility.Collapsed;
					this.w_modeLabel.Visibility = Visibility.Collapsed;
				}
				else
				{
					this.w_dpiModeStack.Visibility = Visibility.Visible;
					this.w_modeLabel.Visibility = Visibility.Visible;
				}
			}
		}

		[Category("DPI Control")]
		[Description("The number of counts per dpi step")]
		[DisplayName("DPI Step")]
		public uint DpiStep
		{
			// The x slider's SmallChange is read as the step for both axes; the value handlers
			// snap each slider down to a multiple of it.
			get { return (uint)this.w_xAxisSlider.SmallChange; }
			set { this.w_xAxisSlider.SmallChange = value; this.w_yAxisSlider.SmallChange = value; }
		}

		[Category("DPI Control")]
		[DisplayName("DPI Minimum")]
		public uint DpiMinimum
		{
			get { return (uint)this.w_xAxisSlider.Minimum; }
			set 
			{
				this.w_xAxisSlider.Minimum = value;
				this.w_yAxisSlider.Minimum = value;
				// Sets the end captions of both sliders, e.g. 400 gives "400 D.P.I.", then
				// rescales the ticks to the new range.
				this.w_xAxisSlider.MinimumText = value.ToString() + " D.P.I.";
				this.w_yAxisSlider.MinimumText = value.ToString() + " D.P.I.";
				this.RecalculateTickFrequency();
			}
		}

		[Category("DPI Control")]
		[DisplayName("DPI Maximum")]
		public uint DpiMaximum
		{
			get { return (uint)this.w_xAxisSlider.Maximum; }
			set
			{
				this.w_xAxisSlider.Maximum = value;
				this.w_yAxisSlider.Maximum = value;
				this.w_xAxisSlider.MaximumText = value.ToString() + " D.P.I.";
				this.w_yAxisSlider.MaximumText = value.ToString() + " D.P.I.";
				this.RecalculateTickFrequency();
			}
		}

		
		[Category("DPI Control")]
		[Description("When set to true the axis are always linked with no unlink available.")]
		[DisplayName("Is always linked")]
		public bool IsAlwaysLinked
		{
			get
			{
				// Read back from the label visibility that the setter toggles, not from the stored
				// entries.
				return this.w_linkAxisLabel.Visibility == Visibility.Collapsed;
			}
			set
			{
				// Forces the Linked flag on every existing mode; with the y slider hidden, the x
				// slider drives both axes through its handler's copy.
				for (int i = 0; i < this.m_dpiValues.Length; ++i )
				{
					this.m_dpiValues[i].Linked = value;
				}
				this.w_linkAxisCheckBox.IsChecked = value;

				if (value == true)
				{
					this.w_linkAxisLabel.Visibility = Visibility.Collapsed;
					this.w_linkAxisCheckBox.Visibility = Visibility.Collapsed;
					this.w_yAxisSlider.Visibility = Visibility.Collapsed;
				}
				else
				{
					this.w_linkAxisLabel.Visibility = Visibility.Visible;
					this.w_linkAxisCheckBox.Visibility = Visibility.Visible;
					this.w_yAxisSlider.Visibility = Visibility.Visible;
				}
			}
		}

		public uint DpiMode
		{
			get { return this.m_dpiMode; }
			set
			{
				// An out-of-range mode throws inside the try and is swallowed, so the old mode
				// stays and the UI is just refreshed; e.g. 3 with two modes keeps the current
				// mode.
				try
				{
					// Is the value legal?
					if (value > this.m_dpiValues.Length) { throw new IndexOutOfRangeException(); }
					if (value < 1) { throw new IndexOutOfRangeException(); }

					this.m_dpiMode = value;

					// Check the corespoinding radio button
					foreach (UIElement ctrl in this.w_dpiModeStack.Children)
					{
						if (ctrl is RadioButton)
						{
							RadioButton rb = ctrl as RadioButton;
							string tag = rb.Tag as String;
							// Tags are the strings "1" to "n" set by AddDpiModeControls.
							uint tagDpi = uint.Parse(tag);
							if (tagDpi == this.m_dpiMode)
							{
								// Checking an unchecked button raises its Checked event, so
								// Event_DpiModeChanged runs with the same mode and raises
								// DpiModeChanged before the loop breaks; an already checked button
								// raises nothing.
								rb.IsChecked = true;
								break;
							}
						}
					}
				}
				catch
				{
				}

				// Update the ui
				this.UpdateUi();
			}
		}

		[Category("DPI Control")]
		[Description("All text to uppercase")]
		[DisplayName("To uppercase")]
		public bool ToUpper
		{
			get { return this.m_toUpper; }
			set
			{
				this.m_toUpper = value;
				this.ApplyLocalizationStrings();
			}
		}

		#endregion

		#region Properties (private)

		/// <summary>
		/// The getter reads the current mode's stored value, while the setter writes only the
		/// slider.
		/// </summary>
		private uint CurrentXAxisDpi
		{
			get { return this.CurrentDpiValues.XAxis; }
			set { this.w_xAxisSlider.Value = value; }
		}

		private uint CurrentYAxisDpi
		{
			get { return this.CurrentDpiValues.YAxis; }
			set { this.w_yAxisSlider.Value = value; }
		}

		private bool CurrentAxisLinked
		{
			get
			{
				return this.CurrentDpiValues.Linked;
			}
			set
			{
				// Unlike the axis setters, this writes both the checkbox and the stored Linked
				// flag.
				this.w_linkAxisCheckBox.IsChecked = value;
				this.m_dpiValues[this.DpiMode - 1].Linked = value;
			}
		}

		private DpiValues CurrentDpiValues
		{
			// The index is DpiMode minus one; the DpiMode setter rejects 0 and DpiModes resets the
			// mode when the array shrinks, so the index stays in range.
			get { return this.m_dpiValues[this.DpiMode - 1]; }
		}
		
		#endregion

		#region Methods (public)

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Add the event handlers.
			this.w_linkAxisCheckBox.ApplyTemplate();
			// Checked and Unchecked both rewrite the On/Off caption.
			this.w_linkAxisCheckBox.Checked += new RoutedEventHandler(this.Event_OnOffCheckBox_CheckedChanged);
			this.w_linkAxisCheckBox.Unchecked += new RoutedEventHandler(this.Event_OnOffCheckBox_CheckedChanged);
			this.RecalculateTickFrequency();

			foreach (UIElement ctrl in this.w_dpiModeStack.Children)
			{
				if (ctrl is RadioButton)
				{
					RadioButton rb = ctrl as RadioButton;
					rb.ApplyTemplate();
					rb.InvalidateVisual();

					// Unchecking and rechecking the selected button makes Checked fire again,
					// which runs Event_DpiModeChanged for the current mode once the template is in
					// place.
					if (rb.IsChecked == true)
					{
						rb.IsChecked = false;
						rb.IsChecked = true;
					}
				}
			}
		}

		public void ApplyLocalizationStrings()
		{
			// Update the labels
			this.UpdateAxisLabels();
			// The On/Off caption is always uppercase, whatever ToUpper says.
			this.SetOnOffCheckBoxText(this.w_linkAxisCheckBox);

			// Update title.
			String dpilevel = PR0FILEEDITORFORMS.Localize.DpiLevel;
			String mouseResponseDpi = PR0FILEEDITORFORMS.Localize.MouseResponseDpi;
			string linkAxis = PR0FILEEDITORFORMS.Localize.LinkAxis;
			if (this.ToUpper)
			{
				dpilevel = dpilevel.ToUpper();
				mouseResponseDpi = mouseResponseDpi.ToUpper();
				linkAxis = linkAxis.ToUpper();
			}
			this.w_linkAxisLabel.Content = linkAxis;
			this.w_modeLabel.Content = dpilevel;
			this.w_title.Content = mouseResponseDpi;
		}

		public void UpdateAxisLabels()
		{
			// When linked, only the x prefix changes to name both axes; the y prefix keeps its
			// earlier text, which UpdateDpiLabels does not use while the mode is linked.
			if (this.w_linkAxisCheckBox.IsChecked.Value == true)
			{
				this.m_xAxisLabel = "X & Y - " + PR0FILEEDITORFORMS.Localize.Axes + ": ";
			}
			else
			{
				this.m_xAxisLabel = "X - " + PR0FILEEDITORFORMS.Localize.Axis + ": ";
				this.m_yAxisLabel = "Y - " + PR0FILEEDITORFORMS.Localize.Axis + ": ";
			}

			if(this.ToUpper)
			{
				this.m_xAxisLabel = m_xAxisLabel.ToUpper();
				this.m_yAxisLabel = m_yAxisLabel.ToUpper();
			}

			this.UpdateDpiLabels();
		}

		public void SetDpiValue(DpiValues value, uint mode)
		{
			// Modes are 1-based; mode 0 is rejected before the index is used.
			uint index = mode - 1;
			if (mode == 0) { throw new IndexOutOfRangeException(); }
			if (index >= this.m_dpiValues.Length) { throw new IndexOutOfRangeException(); }

			this.m_dpiValues[index] = value;
			// Only the selected mode is pushed into the sliders and the checkbox; other modes are
			// stored without touching the UI.
			if (this.m_dpiMode == (index + 1))
			{
				this.CurrentXAxisDpi = value.XAxis;
				this.CurrentYAxisDpi = value.YAxis;
				this.CurrentAxisLinked = value.Linked;
			}
		}

		public DpiValues GetDpiValue(uint mode)
		{
			// Mode 0 wraps the unsigned index to uint.MaxValue, which the range check then
			// rejects.
			uint index = mode - 1;
			if (index >= this.m_dpiValues.Length) { throw new IndexOutOfRangeException(); }
			return this.m_dpiValues[index];
		}

		#endregion

		#region Methods

		/// <summary>
		/// This function creates the radio buttons used to account for the various dpi
		/// modes of the profile.
		/// </summary>
		private void AddDpiModeControls()
		{
			this.w_dpiModeStack.Children.Clear();
			// One button per mode, captioned 1 to n; none is checked until DpiMode is set or the
			// user picks one.
			for (int i = 0; i < this.m_dpiValues.Length; ++i)
			{
				RadioButton radioButton = new RadioButton();
				// The shared group name keeps only one mode selected at a time.
				radioButton.GroupName = "DpiMode";
				radioButton.Width = 60;
				radioButton.Content = i + 1;
				radioButton.FontSize = 16;
				radioButton.FontWeight = FontWeights.Bold;
				radioButton.VerticalContentAlignment = VerticalAlignment.Center;
				radioButton.HorizontalContentAlignment = HorizontalAlignment.Center;
				radioButton.Style = this.Resources["RadioButton_Style1"] as Style;
				radioButton.Tag = (i + 1).ToString();
				radioButton.Checked += new RoutedEventHandler(this.Event_DpiModeChanged);

				this.w_dpiModeStack.Children.Add(radioButton);
			}
		}

		/// <summary>
		/// This function updates all ui elements for displaying the dpi values.
		/// The elements include the xaxis and yaxis titles.
		/// </summary>
		private void UpdateDpiLabels()
		{
			try
			{
				// While linked, the y title is left as it is because the x title speaks for both
				// axes; any exception here is swallowed.
				if (this.CurrentAxisLinked == false)
				{
					this.w_yAxisSlider.Title = this.m_yAxisLabel + this.CurrentYAxisDpi.ToString("0");
				}
				this.w_xAxisSlider.Title = this.m_xAxisLabel + this.CurrentXAxisDpi.ToString("0");
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// This function changes the 'useless' CheckBox into an On/Off CheckBox by just
		/// changing its text field.
		/// </summary>
		/// <param name="checkBox"></param>
		private void SetOnOffCheckBoxText(CheckBox checkBox)
		{
			if (checkBox == null) { return; }

			if (checkBox.IsChecked.Value == true)
			{
				checkBox.Content = PR0FILEEDITORFORMS.Localize.On.ToUpper();
			}
			else
			{
				checkBox.Content = PR0FILEEDITORFORMS.Localize.Off.ToUpper();
			}
		}

		private void UpdateUi()
		{
			this.w_xAxisSlider.Value = this.CurrentXAxisDpi;
			this.w_yAxisSlider.Value = this.CurrentYAxisDpi;
			this.w_linkAxisCheckBox.IsChecked = this.CurrentAxisLinked;
			this.SetOnOffCheckBoxText(this.w_linkAxisCheckBox);
			this.UpdateAxisLabels();
		}

		/// <summary>
		/// This function sends an updated dpi value for the current mode
		/// to the parent control.
		/// </summary>
		/// <param name="dpi"></param>
		private void SendDpiValueChangedEvent(DpiValues dpi)
		{
			if (this.DpiChanged != null)
			{
				this.DpiChanged(this, new DpiEventArgs(dpi));
			}
		}

		/// <summary>
		/// This function sends a message to the parent control when a dpimode change
		/// event occurs.
		/// </summary>
		private void SendDpiModeChangedEvent()
		{
			if (this.DpiModeChanged != null)
			{
				// Raised with null EventArgs; read DpiMode for the new mode.
				this.DpiModeChanged(this, null);
			}
		}

		/// <summary>
		/// This function calculates an appropriate tick frequency based off of dpi min an
		/// dpi max.
		/// </summary>
		private void RecalculateTickFrequency()
		{
			// Ten tick intervals across the range, e.g. 400 to 5600 gives a tick every 520.
			double freq = (this.w_xAxisSlider.Maximum - this.w_xAxisSlider.Minimum) / 10;
			this.w_xAxisSlider.TickFrequency = freq;
			this.w_yAxisSlider.TickFrequency = freq;
		}
		#endregion

		#region Events
        /// <summary>
        /// This function turns the link axis checkbox into an ON/OFF checkbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_OnOffCheckBox_CheckedChanged(object sender, RoutedEventArgs e)
		{
			this.SetOnOffCheckBoxText(sender as CheckBox);
		}

		private void Event_YAxis_ValueChanged(object sender, RoutedEventArgs e)
		{
			// Snaps down to a whole multiple of the step: 1234 with a step of 100 gives 12.34,
			// cast to 12, times 100 is 1200.
			uint newValue = (uint)(this.w_yAxisSlider.Value / this.w_yAxisSlider.SmallChange);
			newValue *= (uint)this.w_yAxisSlider.SmallChange;
			uint oldValue = this.m_dpiValues[this.DpiMode - 1].YAxis;
			this.m_dpiValues[this.DpiMode - 1].YAxis = newValue;

			// If they user is not interacting with the control, no need to fire the event.
			if (this.w_yAxisSlider.IsMouseOver == true && newValue != oldValue)
			{
				// Moves made in code, such as those from UpdateUi or the linked copy from the x
				// slider, stay silent unless the pointer happens to be over this slider.
				this.SendDpiValueChangedEvent(this.m_dpiValues[this.DpiMode - 1]);
			}

			this.UpdateDpiLabels();
		}

		private void Event_XAxis_ValueChanged(object sender, RoutedEventArgs e)
		{
			uint newValue = (uint)(this.w_xAxisSlider.Value / this.w_xAxisSlider.SmallChange);
			newValue *= (uint)this.w_xAxisSlider.SmallChange;
			uint oldValue = this.m_dpiValues[this.DpiMode - 1].XAxis;
			this.m_dpiValues[this.DpiMode - 1].XAxis = newValue;
		
			if (this.CurrentAxisLinked == true)
			{
				// When linked, the snapped x value is copied into the y slider so both axes show
				// the same DPI.
				this.CurrentYAxisDpi = this.CurrentXAxisDpi;
			}
			
			// If they user is not interacting with the control, no need to fire the event.
			if (this.w_xAxisSlider.IsMouseOver == true && newValue != oldValue)
			{
				// The event carries the current mode's whole entry, with X, Y and Linked together.
				this.SendDpiValueChangedEvent(this.m_dpiValues[this.DpiMode - 1]);
			}

			this.UpdateDpiLabels();
		}

		private void Event_DpiModeChanged(object sender, RoutedEventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;

			if (radioButton == null) { return; }
			if (radioButton.Tag == null) { return; }
			string tag = radioButton.Tag as string;
			// The DpiMode setter already refreshes the UI and rechecks this button; the UpdateUi
			// below repeats that refresh after the DpiModeChanged handlers run.
			this.DpiMode = uint.Parse(tag);
			this.SendDpiModeChangedEvent();
			this.UpdateUi();				
		}

		private void Event_LinkAxis_Clicked(object sender, RoutedEventArgs e)
		{
			// Stores the checkbox state in the current mode only; when linking, Y is aligned to X.
			this.CurrentAxisLinked = this.w_linkAxisCheckBox.IsChecked.Value;
			if (this.CurrentAxisLinked == true)
			{
				this.w_yAxisSlider.Value = this.w_xAxisSlider.Value;
			}
			// Unlike the slider handlers, this raises DpiChanged on every click, with no pointer
			// or change test.
			this.SendDpiValueChangedEvent(this.CurrentDpiValues);
			this.UpdateAxisLabels();
		}
		#endregion

		#region Fields
		private bool m_toUpper;											// All text to uppercase.
		private string m_xAxisLabel = string.Empty;						// Prefix of the x axis title.
		private string m_yAxisLabel = string.Empty;						// Prefix of the y axis title.
		/// <summary>
		/// Holds two modes until DpiModes replaces the array.
		/// </summary>
		private DpiValues[] m_dpiValues = new DpiValues[2];				// The dpi values of each mode.
		private uint m_dpiMode = 1;										// The selected dpi mode.
		#endregion
	}

	#region DpiEventArgs
	/// <summary>
	/// Carries one mode's DpiValues to DpiChanged handlers.
	/// </summary>
	public class DpiEventArgs : EventArgs
	{
		public DpiEventArgs(DpiValues value)
		{
			this.m_dpi = value;
		}

		public DpiValues Dpi
		{
			get { return this.m_dpi; }
		}

		private DpiValues m_dpi;					// The dpi values.
	}
	#endregion
}
