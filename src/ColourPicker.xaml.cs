/*
 * Lets the user choose a colour from a swatch area or from red, green and blue sliders, shows the
 * choice in w_colourBar and keeps it in m_colour. Setting Colour loads the sliders and also the
 * value that Reset goes back to. Apply hands m_colour to listeners, and Cancel only signals. Each
 * slider change rebuilds m_colour from all three sliders, so code that moves the sliders to match
 * m_colour first detaches the slider handlers and then reattaches them.
 */
using Pr0fileEditorForms;
using Zalvazo.WPF_ControlLib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for ColourPicker.xaml
    /// </summary>
    public partial class ColourPicker : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Raised with m_colour when the apply button is pressed; the picker itself changes
		/// nothing.
		/// </summary>
		public event System.EventHandler<Zalvazo.WPF_ControlLib.ColourEventArgs> Apply;
        public event System.EventHandler Cancel;

        private System.Windows.Media.Color m_colour = new System.Windows.Media.Color();
        /// <summary>
        /// The colour last assigned through Colour, which the reset button restores.
        /// </summary>
        private System.Windows.Media.Color m_initialColour = new System.Windows.Media.Color();

        public ColourPicker()
		{
            InitializeComponent();
        }
        public System.Windows.Media.Color Colour
        {
            get
            {
                return m_colour;
            }
            set
            {
                // If the slider handlers are attached, each assignment rebuilds m_colour from
                // sliders that are only partly updated; the lines below then overwrite it with the
                // exact value, alpha included.
                w_redSlider.Value = value.R;
                w_greenSlider.Value = value.G;
                w_blueSlider.Value = value.B;

                m_initialColour = value;
                m_colour = value;


                SetColour(value);
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitializeSliderEvents();
        }
        public void ApplyLocalizationStrings()
        {
            w_swatchTab.Header = Localize.Swatch.ToUpper();
            w_rgbTab.Header = Localize.RGB.ToUpper();
            w_applyButton.Content = Localize.Apply.ToUpper();
            w_resetButton.Content = Localize.Reset.ToUpper();
            w_cancelButton.Content = Localize.Cancel.ToUpper();
            w_redLabel.Content = Localize.Red.ToUpper();
            w_greenLabel.Content = Localize.Green.ToUpper();
            w_blueLabel.Content = Localize.Blue.ToUpper();
            w_minLabel.Content = Localize.Min.ToUpper();
            w_maxLabel.Content = Localize.Max.ToUpper();
        }
        private void InitializeSliderEvents()
        {
            // Localization is applied again each time the handlers are attached, including each
            // time the RGB tab gets focus.
            ApplyLocalizationStrings();
            w_redSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(Event_RGBSlider_ValueChanged);
            w_greenSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(Event_RGBSlider_ValueChanged);
            w_blueSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(Event_RGBSlider_ValueChanged);
        }
        private void UninitializeSliderEvents()
        {
            // Removal works with new delegate instances because delegates with the same target and
            // method compare equal.
            w_redSlider.ValueChanged -= new System.Windows.RoutedPropertyChangedEventHandler<double>(Event_RGBSlider_ValueChanged);
            w_greenSlider.ValueChanged -= new System.Windows.RoutedPropertyChangedEventHandler<double>(Event_RGBSlider_ValueChanged);
            w_blueSlider.ValueChanged -= new System.Windows.RoutedPropertyChangedEventHandler<double>(Event_RGBSlider_ValueChanged);
        }
        private void SetColour(System.Windows.Media.Color colour)
        {
            w_colourBar.Fill = new SolidColorBrush(colour);
        }
        private void Event_Cancel_Pressed(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Cancel != null)
            {
                // Cancel carries null event args.
                Cancel(this, null);
            }
        }
        private void Event_Reset_Pressed(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only m_colour and the bar go back to the initial colour; the sliders keep their
            // positions until the RGB tab next gets focus.
            m_colour = m_initialColour;
            SetColour(m_colour);
        }
        private void Event_Apply_Pressed(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Apply != null)
            {
                Apply(this, new Zalvazo.WPF_ControlLib.ColourEventArgs(m_colour));
            }
        }
        private void Event_MouseClickOverColour(object sender, ColourEventArgs e)
        {
            // A click or drag over the colour area takes the colour carried in the event args.
            m_colour = e.Colour;
            SetColour(m_colour);
        }
        private void Event_MouseDragOverColour(object sender, ColourEventArgs e)
        {
            m_colour = e.Colour;
            SetColour(m_colour);
        }
        private void Event_RGBSlider_ValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Colours built from the sliders are always opaque, and each double value is truncated
            // by the byte cast, so 127.8 becomes 127.
            m_colour.A = 255;
            m_colour.R = (byte)w_redSlider.Value;
            m_colour.G = (byte)w_greenSlider.Value;
            m_colour.B = (byte)w_blueSlider.Value;

            SetColour(m_colour);
        }

        private void Event_RGBTab_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without detaching, setting red would fire the handler and rebuild m_colour from the
            // old sliders: m_colour (10, 20, 30) with sliders at (200, 200, 200) would become (10,
            // 200, 200), and the next line would then read green as 200.
            UninitializeSliderEvents();
            w_redSlider.Value = m_colour.R;
            w_greenSlider.Value = m_colour.G;
            w_blueSlider.Value = m_colour.B;
            InitializeSliderEvents();
        }
    }
}
