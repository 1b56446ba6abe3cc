/*
 * Shows a colour swatch that acts as a button. The Colour dependency property repaints the swatch
 * through its change callback, and moving the mouse in or out starts the highlight storyboards.
 * Click fires when a left press and its release both happen on the control, tracked by a flag that
 * is set on press and cleared on release and on each mouse enter.
 */
namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for ColourBarButton.xaml
    /// </summary>
    public partial class ColourBarButton : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Its change callback repaints the swatch, so setting Colour from code, XAML or a binding
        /// updates w_colour.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColourProperty = System.Windows.DependencyProperty.Register("Colour",
            typeof(System.Windows.Media.Color),
            typeof(ColourBarButton),
            new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(ColourProperty_Changed)));

        public event System.EventHandler Click;
        private bool m_leftMouseButtonPressed = false;

        public ColourBarButton()
		{
            InitializeComponent();
        }
        [System.ComponentModel.Category("ColourBarButton")]
        public System.Windows.Media.Color Colour
        {
            get
            {
                return (System.Windows.Media.Color)GetValue(ColourProperty);
            }
            set
            {
                SetValue(ColourProperty, value);
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Copies the colour that markup set on the swatch's brush into Colour; when that
            // differs from the current value, the change callback replaces the brush with a new
            // SolidColorBrush of the same colour.
            this.Colour = (System.Windows.Media.Color)w_colour.Fill.ReadLocalValue(System.Windows.Media.SolidColorBrush.ColorProperty);
        }
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // A press that began outside the control and is released after entering it does not
            // count as a click.
            m_leftMouseButtonPressed = false;

            ShowHighlight_BeginStoryboard.Storyboard.Begin();
        }
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            HideHighlight_BeginStoryboard.Storyboard.Begin();
        }
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            m_leftMouseButtonPressed = true;
            // Marking the press handled keeps it from bubbling to parent elements.
            e.Handled = true;
        }
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (m_leftMouseButtonPressed && this.Click != null)
            {
                // Click is raised with null event args, so handlers must not read them.
                this.Click(this, null);
            }

            m_leftMouseButtonPressed = false;
            e.Handled = true;
        }
        private static void ColourProperty_Changed(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ColourBarButton colourBarButton = (ColourBarButton)d;
            colourBarButton.UpdateColour();
        }
        private void UpdateColour()
        {
            // A new brush is assigned each time, rather than the old brush's colour being changed.
            w_colour.Fill = new System.Windows.Media.SolidColorBrush(this.Colour);
        }
    }
}
