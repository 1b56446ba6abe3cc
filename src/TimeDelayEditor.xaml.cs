/*
 * A dialog for entering a delay as a whole number, with a text box and a slider that update each
 * other, plus buttons whose Tag strings fill in preset values. Apply and Apply All pass the parsed
 * Time to the ActionBlockEditor given at construction. Every exit, Cancel included, plays the hide
 * storyboard, and that storyboard's Completed handler closes the window.
 */
namespace Zalvazo.Branding.Mainstream
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Zalvazo.ActionBlockEditor;

    /// <summary>
    /// Interaction logic for TimeDelayEditor.xaml
    /// </summary>
    public partial class TimeDelayEditor : Window
    {
        private const int MAX_STRING_LENGTH = 10;
        private System.Windows.Input.TraversalRequest m_traversalRequest = 
            new TraversalRequest(FocusNavigationDirection.First);
        private ActionBlockEditor m_actionEditor;
        private TimeModificationEventArgs m_timeArgs;

        public TimeDelayEditor(ActionBlockEditor actionEditor, TimeModificationEventArgs timeArgs)
        {            
            InitializeComponent();
            // The window starts fully transparent. The Completed handler is hooked here once, so
            // every later Begin of the hide storyboard ends in Close.
            Opacity = 0.0;
            Hide_BeginStoryboard.Storyboard.Completed += new EventHandler(Event_HideStoryboard_Completed);
            
            // The slider spans 0 to 1000, while typed values can go higher; the slider's
            // value-changed handler reconciles the two.
            w_timeSlider.Minimum = 0;
            w_timeSlider.Maximum = 1000;
            w_timeSlider.SmallChange = 1;
            w_timeSlider.LargeChange = 10;

            m_actionEditor = actionEditor;
            m_timeArgs = timeArgs;
        }

        public uint Time
        {
            get 
            {
                uint time = 0;
                // A failed parse leaves time at 0, so empty text, or ten digits above
                // UInt32.MaxValue (4294967295), reads as 0.
                UInt32.TryParse(w_numberBox.Text, out time);
                return time;
            }

            set
            {
                w_numberBox.Text = value.ToString();
            }
        }

        public void ApplyLocalizationStrings()
        {
            w_title.Content = Pr0fileEditorForms.Localize.TimeEditor.ToUpper();
            w_apply.Content = Pr0fileEditorForms.Localize.Apply.ToUpper();
            w_applyAll.Content = Pr0fileEditorForms.Localize.ApplyAll.ToUpper();
            w_cancel.Content = Pr0fileEditorForms.Localize.Cancel.ToUpper();
            w_delayLabel.Content = Pr0fileEditorForms.Localize.TypeDelay.ToUpper();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ApplyLocalizationStrings();
        }
        #region Event Handling

        /// <summary>
        /// This filters all key presses to discard everything but digits.
        /// Allows only up to "10" digits.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PreviewKeyDown_DigitsOnly(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // At ten or more characters only Backspace, the arrows and Delete survive. The
                // second switch below still runs, so Return moves focus even when this one marks
                // it handled.
                if (textBox.Text.Length >= MAX_STRING_LENGTH)
                {
                    switch (e.Key)
                    {
                        case Key.Back:
                        case Key.Left:
                        case Key.Right:
                        case Key.Delete:
                            // just pass through for backspace, arrowing and delete
                            break;
                        default:
                            e.Handled = true;
                            break;
                    }
                }
            }
            // This applies at any length: anything other than Return, the editing keys and the
            // top-row or keypad digits is discarded.
            switch (e.Key)
            {
                case Key.Return:
                    // move to next focus element
                    this.MoveFocus(m_traversalRequest);
                    break;
                case Key.Back: case Key.Delete:
                case Key.Left: case Key.Right:
                case Key.D0: case Key.D1: case Key.D2: case Key.D3: case Key.D4:
                case Key.D5: case Key.D6: case Key.D7: case Key.D8: case Key.D9:
                case Key.NumPad0: case Key.NumPad1: case Key.NumPad2: case Key.NumPad3:
                case Key.NumPad4: case Key.NumPad5: case Key.NumPad6: case Key.NumPad7:
                case Key.NumPad8: case Key.NumPad9: 
                    // just pass through the numeric and editing keys.
                    break;
                default:
                    e.Handled = true;
                    break;
            }
        }

        private void Event_TimeButton_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null)
            {
                return;
            }
            // The preset value is stored as text in the button's Tag; setting it raises
            // TextChanged, which moves the slider to match.
            w_numberBox.Text = b.Tag as string;
        }

        private void Event_ApplyAll_Click(object sender, RoutedEventArgs e)
        {
            // Apply All calls the overload without the stored event arguments, while Apply passes
            // them; both then hide the window.
            m_actionEditor.SetActionTime(Time);
            Hide_BeginStoryboard.Storyboard.Begin(this);
        }

        private void Event_Apply_Click(object sender, RoutedEventArgs e)
        {
            m_actionEditor.SetActionTime(Time, m_timeArgs);
            Hide_BeginStoryboard.Storyboard.Begin(this);
        }

        private void Event_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Hide_BeginStoryboard.Storyboard.Begin(this);
        }

        private void Event_HideStoryboard_Completed(object sender, EventArgs e)
        {
            Close();
        }

        private void Event_TimeSlider_ValueChanged(object sender, RoutedEventArgs e) 
        {
            Slider s = sender as Slider;
            if (s == null)
            {
                return;
            }
            // A typed value past the maximum pins the slider at its end; the box keeps that value.
            if (s.Value >= s.Maximum && Time > s.Maximum)
            {
                // Example: typing 1500 sets the slider to 1500, which it coerces to 1000. The
                // ValueChanged that follows sees 1000 at the maximum and Time 1500 above it, and
                // returns, so the box keeps 1500.
                return;
            }
            // Otherwise the box follows the slider, truncated to a whole number: a slider value of
            // 12.7 writes 12.
            w_numberBox.Text = ((uint)s.Value).ToString();
        }

        private void Event_NumberBox_TextChanged(object sender, TextChangedEventArgs e) 
        {
            // This guards the case where the text changes before the slider field is assigned,
            // such as while InitializeComponent is still building the window.
            if (w_timeSlider == null)
            {
                return;
            } 
            // Empty text leaves the slider where it was, even though Time then reads 0.
            if (w_numberBox.Text.Length == 0)
            {
                return;
            }

            uint time = 0;
            // Text that fails to parse leaves the slider unchanged, and a parsed value above 1000
            // is clamped by the slider but kept in the box.
            if (UInt32.TryParse(w_numberBox.Text, out time))
            {
                w_timeSlider.Value = time;
            }
        }
        #endregion Event Handling
    }
}
