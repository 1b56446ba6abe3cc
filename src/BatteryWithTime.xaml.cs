/*
 * Shows battery charge next to a spelled-out estimate of the time left. Percentage is passed
 * straight through to the inner battery control, while MinutesLeft is stored here and turned into
 * text such as years, days, hours and minutes using localized unit words. The text is rebuilt
 * whenever the minutes change, the template is applied or localization strings are reapplied, so
 * it always uses the current count and wording.
 */
using System.Windows;
using System.Windows.Controls;
using Pr0fileEditorForms;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    ///     Interaction logic for BatteryWithTime.xaml
    /// </summary>
    public partial class BatteryWithTime : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// A year is counted as 365 days (365 × 1440); there is no leap-year handling.
        /// </summary>
        private const uint MinutesPerYear = 525600;
        private const uint MinutesPerDay = 1440;
        private const uint MinutesPerHour = 60;

        private ulong m_minutesLeft;

        public BatteryWithTime()
        {
            InitializeComponent();
        }

        #region Properties

        [System.ComponentModel.Category("Battery")]
        [System.ComponentModel.DisplayName("Show time caluclation")]
        public bool ShowingTime
        {
            // Reports the label's actual on-screen visibility, so it can be false while the label
            // is set Visible but an ancestor is hidden.
            get { return w_estimatedTime.IsVisible; }
            set
            {
                // Hidden rather than Collapsed keeps the reserved layout space, so the control's
                // size does not change when the estimate is toggled.
                if (value)
                {
                    w_estimatedTime.Visibility = Visibility.Visible;
                    w_estimatedTimeTitle.Visibility = Visibility.Visible;
                }
                else
                {
                    w_estimatedTime.Visibility = Visibility.Hidden;
                    w_estimatedTimeTitle.Visibility = Visibility.Hidden;
                }
            }
        }

        [System.ComponentModel.DisplayName("Percentage")]
        [System.ComponentModel.Category("Battery")]
        public uint Percentage
        {
            // No value is stored here; the inner battery control holds the percentage.
            set { w_battery.Percentage = value; }
            get { return w_battery.Percentage; }
        }

        [System.ComponentModel.Category("Battery")]
        [System.ComponentModel.DisplayName("Minutes Left")]
        public ulong MinutesLeft
        {
            set
            {
                m_minutesLeft = value;
                // The label is refreshed immediately, so every assignment redraws the text even if
                // the value has not changed.
                UpdateBatteryTimeLeft(m_minutesLeft);
            }

            get { return (m_minutesLeft); }
        }

        #endregion

        #region Overridden Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Redraws the text after the template is applied, so a value set before the control
            // was loaded is still shown.
            UpdateBatteryTimeLeft(m_minutesLeft);
        }

        #endregion

        #region Public Methods

        public void ApplyLocalizationStrings()
        {
            w_title.Content = Localize.BatteryLife;
            w_estimatedTimeTitle.Content = Localize.EstimatedTimeRemaining;
            // Rebuilds the estimate so the unit words switch to the newly loaded language.
            UpdateBatteryTimeLeft(m_minutesLeft);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Splits the total into units by repeated division and remainder, largest unit first. For
        /// example, 1501 minutes gives 0 years, 1 day with 61 left over, then 1 hour and 1 minute.
        /// </summary>
        private void UpdateBatteryTimeLeft(ulong minutesLeft)
        {
            ulong years = minutesLeft / MinutesPerYear;
            minutesLeft = minutesLeft % MinutesPerYear;

            ulong days = minutesLeft / MinutesPerDay;
            minutesLeft = minutesLeft % MinutesPerDay;

            ulong hours = minutesLeft / MinutesPerHour;
            ulong minutes = minutesLeft % MinutesPerHour;

            string yearsString = string.Empty;
            string daysString = string.Empty;
            string hoursString = string.Empty;
            string minutesString = string.Empty;

            // Any unit that comes to zero is left out entirely, and the singular word is used only
            // for exactly 1.
            if (years > 0)
            {
                yearsString = years.ToString("0") + " " + (years == 1 ? Localize.Year : Localize.Years) + " ";
            }
            if (days > 0)
            {
                daysString = days.ToString("0") + " " + (days == 1 ? Localize.Day : Localize.Days) + " ";
            }
            if (hours > 0)
            {
                hoursString = hours.ToString("0") + " " + (hours == 1 ? Localize.Hour : Localize.Hours) + " ";
            }
            if (minutes > 0)
            {
                minutesString = minutes.ToString("0") + " " + (minutes == 1 ? Localize.Minute : Localize.Minutes) + " ";
            }

            // Each part ends with a space, so the text has a trailing space; 0 minutes gives an
            // empty label.
            w_estimatedTime.Content = yearsString + daysString + hoursString + minutesString;
        }

        #endregion
    }
}
