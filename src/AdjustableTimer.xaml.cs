/*
 * Shows a slider of whole seconds as a timeout, printing the current value and the range from zero
 * to the maximum as minutes and seconds. The title comes from a localization key when one is set,
 * otherwise from the plain Title text. Setting Title, LocalizeTitle or MaximumTimeout reruns
 * ApplyLocalizationStrings, and a slider change refreshes the value text and raises ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using NLib = Zalvazo.Localization;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for AdjustableTimer.xaml
	/// </summary>
	public partial class AdjustableTimer : UserControl
	{
		public AdjustableTimer()
		{
			this.InitializeComponent();
			// Fills only the value text; the title and the range label are set by
			// ApplyLocalizationStrings.
			this.UpdateUi();
		}

		#region Events
		public event EventHandler ValueChanged;
		#endregion
		
		#region Properties
		[DisplayName("Title")]
		[Category("Adjustable Timer")]
		public string Title
		{
			get { return m_title; }
			set { m_title = value; this.ApplyLocalizationStrings(); }
		}

		[Category("Adjustable Timer")]
		[DisplayName("Show Title")]
		public Visibility TitleVisibility
		{
			get { return this.w_title.Visibility; }
			set { this.w_title.Visibility = value; }
		}

		[DisplayName("Timeout")]
		[Category("Adjustable Timer")]
		public uint Value
		{
			// Floors the slider's double value, so 12.9 reads as 12.
			get { return (uint)Math.Floor(this.w_slider.Value); }
			set { this.w_slider.Value = value; }
		}

		[DisplayName("Maximum timeout in seconds.")]
		[Category("Adjustable Timer")]
		public uint MaximumTimeout
		{
			get { return (uint)Math.Floor(this.w_slider.Maximum); }
			set { this.w_slider.Maximum = value; this.ApplyLocalizationStrings(); }
		}

		[Category("Adjustable Timer")]
		public double TickFrequency
		{
			get { return this.w_slider.TickFrequency; }
			set { this.w_slider.TickFrequency = value; }
		}

		[DisplayName("Localize Title")]
		[Category("Adjustable Timer")]
		public string LocalizeTitle
		{
			get { return this.m_localizeTitle; }
			set { this.m_localizeTitle = value; this.ApplyLocalizationStrings(); }
		}
		#endregion

		#region Methods

		public void ApplyLocalizationStrings()
		{
			// A non-empty localization key wins over the plain Title text.
			if (!String.IsNullOrEmpty(this.LocalizeTitle))
			{
				this.w_title.Text = NLib.Language.GetString(this.LocalizeTitle);
			}
			else
			{
				this.w_title.Text = this.m_title;
			}

			this.w_sleepTimerLabel.Content = "0:00 - " + this.IntToTimeString((int)this.w_slider.Maximum);
		}

		#endregion

		#region Methods (private)
		private void UpdateUi()
		{
			this.w_sleepTime.Content = this.IntToTimeString((int)this.w_slider.Value);
		}

		private string IntToTimeString(int value)
		{
			// Turns seconds into m:ss, e.g. 125 gives 2 minutes and 5 seconds, shown as "2:05";
			// minutes are never folded into hours.
			int minutes = value / 60;
			return minutes.ToString("0") + ":" + (value % 60).ToString("00");
		}
		#endregion

		#region Event Handlers

		private void Event_Slider_ValueChanged(object sender, RoutedEventArgs e)
		{
			this.UpdateUi();
			if (this.ValueChanged != null)
			{
				// Raised with null EventArgs, so handlers must not read them.
				this.ValueChanged(this, null);
			}
		}
		#endregion

		#region Fields
		private string m_localizeTitle;			// Localization key of the title.
		private string m_title;					// The title text.
		#endregion
	}
}
