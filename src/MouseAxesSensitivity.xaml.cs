using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for MouseAxesSensitivity.xaml
    /// </summary>
    public partial class MouseAxesSensitivity : UserControl
    {
        #region Private Members

        /// <summary>
        /// Stays true except while a property setter writes to a slider. The ValueChanged handlers
        /// check it, so changes made in code are not reported as user input.
        /// </summary>
        private bool m_sendEvents = true;

        #endregion Private Members

        #region Public Events

        /// <summary>
        /// This event is sent when the X axis value is updated due to user input
        /// </summary>
        public event EventHandler MouseXValueUpdated;

        /// <summary>
        /// This event is sent when the Y axis value is updated due to user input
        /// </summary>
        public event EventHandler MouseYValueUpdated;

        #endregion Public Events

        #region Public Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MouseAxesSensitivity()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// This property gets or sets the mouse X axis sensitivity value
        /// </summary>
        [DisplayName("X Axis Value")]
        [Category("MouseAxes")]
        public UInt32 XAxisValue
        {
            get
            {
                // Slider.Value is a double, so fractional positions are truncated toward zero.
                return (UInt32)w_xAxisSlider.Value;
            }
            set
            {
                // Values above Maximum are reduced to Maximum here. Values below Minimum are left
                // to the slider's own range coercion.
                if ( value > (UInt32)w_xAxisSlider.Maximum )
                {
                    value = (UInt32)w_xAxisSlider.Maximum;
                }

                // The slider raises ValueChanged synchronously inside this assignment. The flag
                // must be cleared before it and restored after it, so the handler still refreshes
                // the label but does not raise MouseXValueUpdated.
                m_sendEvents = false;
                w_xAxisSlider.Value = value;
                m_sendEvents = true;

                // Update the slider label
                UpdateXAxisLabel();
            }
        }

        /// <summary>
        /// This property gets or sets the minimum sensitivity value for the X Axis
        /// </summary>
        [DisplayName("X Axis Minimum")]
        [Category("MouseAxes")]
        public UInt32 XAxisMinimum
        {
            get
            {
                return (UInt32)w_xAxisSlider.Minimum;
            }
            set
            {
                // Changing Minimum can make the slider coerce its Value and raise ValueChanged.
                // Clearing the flag keeps that from looking like user input.
                m_sendEvents = false;
                w_xAxisSlider.Minimum = value;
                m_sendEvents = true;
            }
        }

        /// <summary>
        /// This property gets or sets the maximum sensitivity value for the X Axis
        /// </summary>
        [DisplayName("X Axis Maximum")]
        [Category("MouseAxes")]
        public UInt32 XAxisMaximum
        {
            get
            {
                return (UInt32)w_xAxisSlider.Maximum;
            }
            set
            {
                // Lowering Maximum can coerce Value in the same way, so events are suppressed here
                // too.
                m_sendEvents = false;
                w_xAxisSlider.Maximum = value;
                m_sendEvents = true;
            }
        }

        /// <summary>
        /// This property gets or sets whether the MouseX grouping is disabled
        /// </summary>
        [DisplayName("Disable X Axis")]
        [Category("MouseAxes")]
        public bool DisableXAxis
        {
            get
            {
                // Disabled means the whole group is disabled: the axis label, the value label, the
                // slider and the min/max labels.
                return !w_xAxisGrid.IsEnabled;
            }
            set
            {
                // The label is refreshed afterwards so that a disabled axis shows an empty
                // percentage and a re-enabled one shows its value again.
                w_xAxisGrid.IsEnabled = !value;
                // Update the slider label
                UpdateXAxisLabel();
            }
        }

        /// <summary>
        /// This property gets or sets the mouse Y axis sensitivity value
        /// </summary>
        [DisplayName("Y Axis Value")]
        [Category("MouseAxes")]
        public UInt32 YAxisValue
        {
            get
            {
                return (UInt32)w_yAxisSlider.Value;
            }
            set
            {
                if (value > (UInt32)w_yAxisSlider.Maximum)
                {
                    value = (UInt32)w_yAxisSlider.Maximum;
                }

                // Same suppression as the X axis: the label updates through the handler, but
                // MouseYValueUpdated is not raised.
                m_sendEvents = false;
                w_yAxisSlider.Value = value;
                m_sendEvents = true;

                // Update the slider label
                UpdateYAxisLabel();
            }
        }

        /// <summary>
        /// This property gets or sets the minimum sensitivity value for the Y Axis
        /// </summary>
        [DisplayName("Y Axis Minimum")]
        [Category("MouseAxes")]
        public UInt32 YAxisMinimum
        {
            get
            {
                return (UInt32)w_yAxisSlider.Minimum;
            }
            set
            {
                // Changing Minimum can coerce Value, so events are suppressed while it is set.
                m_sendEvents = false;
                w_yAxisSlider.Minimum = value;
                m_sendEvents = true;
            }
        }

        /// <summary>
        /// This property gets or sets the maximum sensitivity value for the Y Axis
        /// </summary>
        [DisplayName("Y Axis Maximum")]
        [Category("MouseAxes")]
        public UInt32 YAxisMaximum
        {
            get
            {
                return (UInt32)w_yAxisSlider.Maximum;
            }
            set
            {
                // Changing Maximum can coerce Value, so events are suppressed while it is set.
                m_sendEvents = false;
                w_yAxisSlider.Maximum = value;
                m_sendEvents = true;
            }
        }

        /// <summary>
        /// This property gets or sets whether the MouseY grouping is disabled
        /// </summary>
        [DisplayName("Disable Y Axis")]
        [Category("MouseAxes")]
        public bool DisableYAxis
        {
            get
            {
                return !w_yAxisGrid.IsEnabled;
            }
            set
            {
                // Refreshing the label afterwards clears it when disabled and restores it when
                // enabled.
                w_yAxisGrid.IsEnabled = !value;
                // Update the slider label
                UpdateYAxisLabel();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Apply the localization strings
        /// </summary>
        public void ApplyLocalizationStrings()
        {
            w_xAxisLabel.Content = Pr0fileEditorForms.Localize.MouseX;
            w_yAxisLabel.Content = Pr0fileEditorForms.Localize.MouseY;
            w_title.Content = Pr0fileEditorForms.Localize.MouseAxisSensitivity;
            w_xMin.Content = Pr0fileEditorForms.Localize.Min;
            w_xMax.Content = Pr0fileEditorForms.Localize.Max;
            w_yMin.Content = Pr0fileEditorForms.Localize.Min;
            w_yMax.Content = Pr0fileEditorForms.Localize.Max;
        }

        #endregion Public Methods

        #region Public Overrides

        /// <summary>
        /// OnApplyTemplate gets called when the UI is constructed - do any UI setup or initialization steps here.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Initialize the slider labels - they can't be set until all properties are set
            UpdateXAxisLabel();
            UpdateYAxisLabel();
            // Strings are applied again every time the template is applied.
            ApplyLocalizationStrings();
        }

        #endregion Public Overrides

        #region Private Methods

        /// <summary>
        /// Update the value label for the X Axis slider
        /// </summary>
        private void UpdateXAxisLabel()
        {
            // A disabled axis shows no percentage at all rather than a stale one.
            if( DisableXAxis )
            {
                w_xAxisValueLabel.Content = String.Empty;
                return;
            }

            // The double slider values are truncated to whole numbers before the percentage is
            // worked out.
            w_xAxisValueLabel.Content = CalculatePercentageValue((uint)w_xAxisSlider.Value, (uint)w_xAxisSlider.Minimum, (uint)w_xAxisSlider.Maximum);
        }

        /// <summary>
        /// Update the value label for the Y Axis slider
        /// </summary>
        private void UpdateYAxisLabel()
        {
            if (DisableYAxis)
            {
                w_yAxisValueLabel.Content = String.Empty;
                return;
            }

            w_yAxisValueLabel.Content = CalculatePercentageValue((uint)w_yAxisSlider.Value, (uint)w_yAxisSlider.Minimum, (uint)w_yAxisSlider.Maximum);
        }

        /// <summary>
        /// Converts an actual number to a percentage
        /// </summary>
        private UInt32 CalculatePercentageValue(UInt32 value, UInt32 minimum, UInt32 maximum)
        {
            // Equal bounds would make the divisor zero, so a full 100 percent is reported instead.
            if (minimum == maximum)
            {
                return 100;
            }
            int maximumMinusMinimum = (int)(maximum - minimum);
            int valueMinusMinimum = (int)(value - minimum);

            // Example: minimum 200, maximum 1000, value 600 gives 100/800 * 400 = 50. A value of
            // 601 gives 50.125, which is truncated to 50.
            int ret = (int)((100.0f / maximumMinusMinimum) * valueMinusMinimum);
            if (ret < 0)
            {
                ret *= -1;
            }

            return (UInt32)ret;
        }

        /// <summary>
        /// Updates the slider as it's value changes and emits an update event, if applicable
        /// </summary>
        private void Event_XAxisSlider_ValueChanged(object sender, RoutedEventArgs e)
        {
            UpdateXAxisLabel();

            // The event is only raised when someone subscribed and the change did not come from a
            // property setter. The event args are always null.
            if ( MouseXValueUpdated != null && m_sendEvents )
            {
                MouseXValueUpdated(this, null);
            }
        }

        /// <summary>
        /// Updates the slider as it's value changes and emits an update event, if applicable
        /// </summary>
        private void Event_YAxisSlider_ValueChanged(object sender, RoutedEventArgs e)
        {
            UpdateYAxisLabel();

            // Same rule as the X axis: raised only for user-driven changes, and always with null
            // args.
            if (MouseYValueUpdated != null && m_sendEvents)
            {
                MouseYValueUpdated(this, null);
            }
        }


        #endregion Private Methods
    }
}
