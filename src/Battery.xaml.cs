/*
 * Draws a battery gauge with a level rectangle whose width follows a percentage from 0 to 100, a
 * percentage label, and a charge indicator that IsCharging shows or hides. Every property writes
 * straight to the XAML elements, so the percentage is the only value kept in a field.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for Battery.xaml
    /// </summary>
    public partial class Battery : System.Windows.Controls.UserControl
    {
        private uint m_percentage = 100;
        public Battery()
		{
            InitializeComponent();

            // The indicator starts hidden, so IsCharging reads false until it is set.
            w_chargeIndicator.Visibility = Visibility.Collapsed;
        }
        [DisplayName("Battery Fill")]
        [Category("Battery")]
        public System.Windows.Media.Brush FillColour
        {
            get
            {
                return w_batteryLevel.Fill;
            }
            set
            {
                w_batteryLevel.Fill = value;
            }
        }
        [Category("Battery")]
        [DisplayName("Charge Indicator Fill")]
        public System.Windows.Media.Brush ChargeIndicatorFill
        {
            get
            {
                return w_chargeIndicator.Fill;
            }
            set
            {
                w_chargeIndicator.Fill = value;
                // Fill and stroke get the same brush, so the indicator draws in one solid colour.
                w_chargeIndicator.Stroke = value;
            }
        }
        [Category("Battery")]
        [DisplayName("Percentage")]
        public bool IsCharging
        {
            get
            {
                return w_chargeIndicator.Visibility == Visibility.Visible;
            }
            set
            {
                w_chargeIndicator.Visibility = (value) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        [DisplayName("Percentage")]
        [Category("Battery")]
        public uint Percentage
        {
            get
            {
                return m_percentage;
            }
            set
            {
                m_percentage = value;

                // Values above 100 are stored as 100, so 150 reads back as 100.
                if (m_percentage > 100)
                {
                    m_percentage = 100;
                }

                // Width scales linearly with MaxWidth: with MaxWidth 60 and 40 percent, the level
                // is 60 / 100 * 40 = 24 wide.
                w_batteryLevel.Width = ((w_batteryLevel.MaxWidth / 100) * m_percentage);
                w_percentageLabel.Content = m_percentage.ToString() + "%";
            }
        }
    }
}
