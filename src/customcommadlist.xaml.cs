/*
 * A WPF user control with a single button that raises CreateNewCommand and leaves what gets
 * created to the subscriber. ApplyLocalizationStrings sets the button caption.
 */
using System;
using Pr0fileEditorForms;
using System.Windows.Controls;
using System.Windows;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for CustomCommadList.xaml
    /// </summary>
    public partial class CustomCommadList : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised with this control as the sender and null args; nothing happens when no handler is
        /// attached.
        /// </summary>
        public event EventHandler CreateNewCommand;

        public CustomCommadList()
        {
            InitializeComponent();
        }
        public void ApplyLocalizationStrings()
        {
            w_createCommandButton.Content = Localize.CreateCustomCommand.ToUpper();
        }

        private void Event_CreateCommandButton_Click(object sender, RoutedEventArgs e)
        {
            if (CreateNewCommand != null)
            {
                CreateNewCommand(this, null);
            }
        }
    }
}
