/*
 * Lets the user pick one entry for the mouse X axis and one for the Y axis from two combo boxes.
 * Callers register entries by id and name, and each is stored as a Label tagged with its id. The
 * combos are bound to those labels once the template is applied. The public setters and the combo
 * selection handlers both write the selected ids, and UInt32.MaxValue in them means nothing is
 * selected. Programmatic changes switch event raising off, so only choices made in the combos
 * raise the two change events.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for MouseAxisAssignment.xaml
    /// </summary>
    public partial class MouseAxisAssignment : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Both start at 0. Removal, Clear and an empty combo selection set them to
        /// UInt32.MaxValue, and the setters exempt 0 from the one-axis rule.
        /// </summary>
        private uint m_axisXSelectedId;
        private uint m_axisYSelectedId;
        /// <summary>
        /// The Label values are what each combo shows, and each Tag repeats the key so a chosen
        /// item maps back to its id.
        /// </summary>
        private Dictionary<uint, Label> m_axisXDictionary = new Dictionary<uint,Label>();
        private Dictionary<uint, Label> m_axisYDictionary = new Dictionary<uint,Label>();

        public event EventHandler XAxisAssignmentChanged;
        public event EventHandler YAxisAssignmentChanged;
        /// <summary>
        /// Cleared around code that changes a combo's selection or items, so the handlers still
        /// store the id but raise no public event.
        /// </summary>
        private bool        m_sendEvents = true;

        public MouseAxisAssignment()
        {
            InitializeComponent();
        }

        public uint        SelectedXAxisId
        {
            get { return m_axisXSelectedId; }
            set 
            {
                // A nonzero id already held by Y sends 0 through the Y setter before X takes the
                // id.
                if( m_axisYSelectedId == value
                    && value != 0)
                {
                    // Only allow one assignment at a time.
                    SelectedYAxisId = 0;
                }
                // Ids not registered for X are ignored, and the current selection stays as it was.
                if (m_axisXDictionary.ContainsKey(value))
                {
                    m_sendEvents = false;
                    // Setting SelectedItem runs the selection handler, which already stores the id
                    // that the next lines store again.
                    w_xAxisCombo.SelectedItem = m_axisXDictionary[value];
                    m_sendEvents = true;
                    m_axisXSelectedId = value;
                }
            }
        }

        public uint        SelectedYAxisId
        {
            get { return m_axisYSelectedId; }
            set 
            {
                if (m_axisXSelectedId == value
                    && value != 0)
                {
                    // Only allow one assignment at a time.
                    SelectedXAxisId = 0;
                }
                if (m_axisYDictionary.ContainsKey(value))
                {
                    m_sendEvents = false;
                    w_yAxisCombo.SelectedItem = m_axisYDictionary[value];
                    m_sendEvents = true;
                    m_axisYSelectedId = value;
                }
            }
        }

        /// <summary>
        /// The binding and the handler hookup happen here, so no assignment event can be raised
        /// before the template is applied.
        /// </summary>
        public override void  OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            ApplyLocalizationStrings();

            // The Values collections raise no change notifications, so the methods that add or
            // remove items refresh the combos themselves.
            w_xAxisCombo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = m_axisXDictionary.Values });
            w_yAxisCombo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = m_axisYDictionary.Values });
            w_xAxisCombo.SelectionChanged += Event_XAxis_SelectionChanged;
            w_yAxisCombo.SelectionChanged += Event_YAxis_SelectionChanged;
        }

        public void        ApplyLocalizationStrings()
        {
            w_title.Content = Pr0fileEditorForms.Localize.Mouse;
            w_xAxisLabel.Content = Pr0fileEditorForms.Localize.MouseX;
            w_yAxisLabel.Content = Pr0fileEditorForms.Localize.MouseY;
        }

        #region public methods
        /// <summary>
        /// Dictionary.Add throws if the id is already registered. The refresh makes the bound combo
        /// list the new label.
        /// </summary>
        public void AddXAxisItem(uint id, string name)
        {
            m_axisXDictionary.Add(id, new Label { Content = name, Tag = id });
            w_xAxisCombo.Items.Refresh();
        }

        public void AddYAxisItem(uint id, string name)
        {
            m_axisYDictionary.Add(id, new Label { Content = name, Tag = id });
            w_yAxisCombo.Items.Refresh();
        }

        /// <summary>
        /// If the removed id was selected, the stored id becomes UInt32.MaxValue, and the refresh
        /// runs with events off.
        /// </summary>
        public void RemoveXAxisItem(uint id)
        {
            if (m_axisXDictionary.ContainsKey(id))
            {
                m_axisXDictionary.Remove(id);
                if (m_axisXSelectedId == id)
                {
                    m_axisXSelectedId = UInt32.MaxValue;
                }
                m_sendEvents = false;
                w_xAxisCombo.Items.Refresh();
                m_sendEvents = true;
            }
        }

        public void RemoveYAXisItem(uint id)
        {
            if (m_axisYDictionary.ContainsKey(id))
            {
                m_axisYDictionary.Remove(id);
                if (m_axisYSelectedId == id)
                {
                    m_axisYSelectedId = UInt32.MaxValue;
                }
                m_sendEvents = false;
                w_yAxisCombo.Items.Refresh();
                m_sendEvents = true;
            }
        }

        /// <summary>
        /// Both axes end empty and unselected without raising events, so ids must be added again
        /// before either setter selects anything.
        /// </summary>
        public void Clear()
        {
            m_axisXDictionary.Clear();
            m_axisYDictionary.Clear();
            m_axisXSelectedId = UInt32.MaxValue;
            m_axisYSelectedId = UInt32.MaxValue;
            m_sendEvents = false;
            w_xAxisCombo.Items.Refresh();
            w_yAxisCombo.Items.Refresh();
            m_sendEvents = true;
        }

        /// <summary>
        /// For the selected item, the selection is cleared and set back with events off. The
        /// handler first stores UInt32.MaxValue and then the same id.
        /// </summary>
        public void UpdateXAxisItem(uint id, string name)
        {
            if (m_axisXDictionary.ContainsKey(id))
            {
                m_axisXDictionary[id].Content = name;

                if (SelectedXAxisId == id)
                {
                    m_sendEvents = false;
                    w_xAxisCombo.SelectedItem = null;
                    w_xAxisCombo.SelectedItem = m_axisXDictionary[id];
                    m_sendEvents = true;
                }
            }
        }

        public void UpdateYAxisItem(uint id, string name)
        {
            if (m_axisYDictionary.ContainsKey(id))
            {
                m_axisYDictionary[id].Content = name;

                if (SelectedYAxisId == id)
                {
                    m_sendEvents = false;
                    w_yAxisCombo.SelectedItem = null;
                    w_yAxisCombo.SelectedItem = m_axisYDictionary[id];
                    m_sendEvents = true;
                }
            }
        }
        #endregion

        private void Event_XAxis_SelectionChanged(object sender, EventArgs e)
        {
            // The id is read back from the label's Tag, and a null or non-Label selection counts
            // as no selection.
            Label labelSelected = w_xAxisCombo.SelectedItem as Label;
            if (labelSelected != null)
            {
                m_axisXSelectedId = (uint)labelSelected.Tag;
            }
            else
            {
                m_axisXSelectedId = UInt32.MaxValue;
            }

            // Raised with null event data, so listeners read SelectedXAxisId for the new value.
            if (XAxisAssignmentChanged != null &&  m_sendEvents == true)
            {
                XAxisAssignmentChanged(this, null);
            }
        }

        private void Event_YAxis_SelectionChanged(object sender, EventArgs e)
        {
            Label labelSelected = w_yAxisCombo.SelectedItem as Label;
            if (labelSelected != null)
            {
                m_axisYSelectedId = (uint)labelSelected.Tag;
            }
            else
            {
                m_axisYSelectedId = UInt32.MaxValue;
            }

            if (YAxisAssignmentChanged != null && m_sendEvents == true)
            {
                YAxisAssignmentChanged(this, null);
            }
        }
    }
}
