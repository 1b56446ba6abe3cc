namespace Zalvazo.Branding.Mainstream
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using Zalvazo.CustomArgs;
    using Zalvazo.ProfileEvents;

    /// <summary>
    /// Interaction logic for ModesComboBox.xaml
    /// </summary>
    public partial class ModesComboBox : UserControl
    {
        /// <summary>
        /// Each colour has alpha 0x80, so it is drawn at half opacity.
        /// </summary>
        private SolidColorBrush m_mode1Brush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#80ff0000"));
        private SolidColorBrush m_mode2Brush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#800000ff"));
        private SolidColorBrush m_mode3Brush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#80ff00ff"));

        private Dictionary<Guid, SolidColorBrush> m_modeColours = new Dictionary<Guid, SolidColorBrush>();
        private List<SolidColorBrush> m_modeBrushes = new List<SolidColorBrush>();

        public ModesComboBox()
        {
            InitializeComponent();
            
            m_modeBrushes.Add(m_mode1Brush);
            m_modeBrushes.Add(m_mode2Brush);
            m_modeBrushes.Add(m_mode3Brush);

            w_modesComboBox.SelectionChanged += Event_ModesComboBox_SelectionChanged;
            EventsInstance.Events.NewProfileData.Register(Event_NewProfileData);
        }

        private void UpdateModesComboBox()
        {
            // Clearing the selection first keeps SelectionChanged from looking up colours for a
            // mode that the refresh is about to remove.
            w_modesComboBox.SelectedIndex = -1;
            w_modesComboBox.Items.Clear();

            BraveRia.Schema.SD.Shift nodeShift;
            // Colours are handed out in ShiftList order, so the first three shifts get red, blue
            // and magenta; later shifts get none.
            int colourIndex = 0;
            m_modeColours.Clear();

            foreach(BraveRia.Base node in ProfileControl.ProfileParts.Instance.ShiftList)
            {
                nodeShift = node as BraveRia.Schema.SD.Shift;
                if (nodeShift != null)
                { 
                    // match up the color list sequentially with what's given in the 
                    // ShiftList, if it is under the buffer count.
                    if (colourIndex < m_modeBrushes.Count)
                    {
                        m_modeColours.Add(nodeShift.Guid, m_modeBrushes[colourIndex++]);
                    }
                    w_modesComboBox.Items.Add(node);
                }
            }

            // Selects the first mode, which triggers SelectionChanged and sets ShiftState; with an
            // empty list the index stays -1.
            w_modesComboBox.SelectedIndex = 0;
        }

        private void Event_NewProfileData(NewProfileDataArgs args)
        {
            UpdateModesComboBox();
        } 

        private void Event_ModesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(w_modesComboBox.SelectedIndex < 0)
            {
                return;
            }

            BraveRia.Schema.SD.Shift shift = w_modesComboBox.SelectedItem as BraveRia.Schema.SD.Shift;
            // A fourth or later mode has no colour, so its border is drawn without one.
            w_modesComboBox.BorderBrush = m_modeColours.GetValueOrDefault(shift.Guid);

            ProfileControl.ProfileParts.Instance.ShiftState = shift;
        }
    }
}
