/*
 * A WPF user control that edits an LED sleep timeout in seconds through a slider and shows the
 * current value as minutes and seconds. Value and MaximumTimeout read the slider back floored to
 * whole seconds, and setting the maximum rebuilds the range label. The slider handler refreshes
 * the time display and then raises ValueChanged with null event args.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Controls;
using Pr0fileEditorForms;

#endregion

namespace Zalvazo.Branding.Mainstream {
    /// <summary>
    ///     Interaction logic for LedSleepTimer.xaml
    /// </summary>
    public partial class LedSleepTimer {
        public event EventHandler ValueChanged;

        public LedSleepTimer() {
            InitializeComponent();
            UpdateUi();
        }

        [DisplayName("Timeout")]
        [Category("Led Sleep Timer")]
        public uint Value {
            // The slider holds a double, so 59.9 reads back as 59.
            get { return (uint) Math.Floor(w_slider.Value); }
            set { w_slider.Value = value; }
        }

        [Category("Led Sleep Timer")]
        [DisplayName("Maximum timeout in seconds.")]
        public uint MaximumTimeout {
            get { return (uint) Math.Floor(w_slider.Maximum); }
            set {
                w_slider.Maximum = value;
                // The range label is built from Maximum, so it goes stale unless rebuilt here.
                ApplyLocalizationStrings();
            }
        }

        public void ApplyLocalizationStrings() {
            // A maximum of 905 gives 15 and 5, so the label starts "0:00 - 15:05".
            uint minutes = ((uint) w_slider.Maximum)/60;
            uint seconds = ((uint) w_slider.Maximum)%60;

            w_title.Text = Localize.DpiLedSleepTimer;
            w_sleepTimerLabel.Content = "0:00 - " + minutes + ":" + seconds.ToString("00") + " " + Localize.Minutes;
        }

        private void UpdateUi() {
            // Minutes and seconds are floored and the seconds are shown with two digits, so 125
            // reads "2:05" and 119.7 reads "1:59".
            w_sleepTime.Content = Math.Floor(w_slider.Value/60.0).ToString("0") + ":" + Math.Floor(w_slider.Value%60.0).ToString("00");
        }

        private void Event_Slider_ValueChanged(object sender, System.Windows.RoutedEventArgs e) {
            // The display is refreshed before listeners are told, so handlers see the new text.
            UpdateUi();
            if (ValueChanged != null) {
                ValueChanged(this, null);
            }
        }
    }
}
