/*
 * Keeps two independent pickers, one for scrolling left and one for scrolling right, each a combo
 * box over a dictionary that maps a ushort id to a Label whose Tag holds that same id. Callers
 * fill the lists with the add, remove and update methods and read or set the selection through
 * ScrollLeftId and ScrollRightId. A selection made by the user raises ScrollLeftChanged or
 * ScrollRightChanged with the id and the label text. The class's own methods clear the shared
 * m_sendEvents flag around each combo update, so the stored id stays current but listeners hear
 * only about user changes.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for ACPanAssignment.xaml
    /// </summary>
    public partial class ACPanAssignment : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised only for left-combo selection changes made while m_sendEvents is true, that is,
        /// not for the changes this class makes itself.
        /// </summary>
        public event System.EventHandler<AcPanEventArgs> ScrollLeftChanged;
        public event System.EventHandler<AcPanEventArgs> ScrollRightChanged;
        /// <summary>
        /// Maps each id to the Label shown in the left combo; the Label's Tag carries the id back
        /// to the selection handler.
        /// </summary>
        private Dictionary<ushort, Label> m_scrollLeftDictionary = new Dictionary<ushort, Label>();
        private Dictionary<ushort, Label> m_scrollRightDictionary = new Dictionary<ushort, Label>();
        /// <summary>
        /// ushort.MaxValue, the no-selection id, until an item is selected, so that id 0 can be set.
        /// </summary>
        private ushort m_scrollLeftSelectedId = ushort.MaxValue;
        private ushort m_scrollRightSelectedId = ushort.MaxValue;
        /// <summary>
        /// Shared by both combos; while false, the selection handlers still store the new id but
        /// raise no event.
        /// </summary>
        private bool m_sendEvents = true;
        public ACPanAssignment()
		{
            InitializeComponent();
        }
        public ushort ScrollLeftId
        {
            get
            {
                return m_scrollLeftSelectedId;
            }
            set
            {
                if (m_scrollLeftSelectedId == value)
                {
                    return;
                }

                // Ids not in the dictionary are ignored, so setting 7 before AddScrollLeftItem(7,
                // ...) leaves the stored id unchanged.
                if (!m_scrollLeftDictionary.ContainsKey(value))
                {
                    return;
                }

                // With events off, the selection handler, once attached, stores the id from the
                // Label's Tag without notifying listeners.
                m_sendEvents = false;
                w_scrollLeftCombo.SelectedItem = m_scrollLeftDictionary[value];
                m_sendEvents = true;
                
                // The id is stored here as well, because before OnApplyTemplate attaches the
                // handler nothing else records it.
                m_scrollLeftSelectedId = value;
            }
        }
        /// <summary>
        /// Mirrors ScrollLeftId for the right combo and shares the same m_sendEvents flag.
        /// </summary>
        public ushort ScrollRightId
        {
            get
            {
                return m_scrollRightSelectedId;
            }
            set
            {
                if (m_scrollRightSelectedId == value)
                {
                    return;
                }

                if (!m_scrollRightDictionary.ContainsKey(value))
                {
                    return;
                }

                m_sendEvents = false;
                w_scrollRightCombo.SelectedItem = m_scrollRightDictionary[value];
                m_sendEvents = true;

                m_scrollRightSelectedId = value;
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ApplyLocalizationStrings();

            // The combo is bound to the dictionary's value collection once here; that collection
            // raises no change notifications, so the add and remove methods refresh the combo.
            w_scrollLeftCombo.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding()
            {
                Source = m_scrollLeftDictionary.Values
            });

            w_scrollRightCombo.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding()
            {
                Source = m_scrollRightDictionary.Values
            });

            // Selection changes are tracked only from here on; until then the property setters are
            // what store the ids.
            w_scrollLeftCombo.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Event_ScrollLeft_SelectionChanged);
            w_scrollRightCombo.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Event_ScrollRight_SelectionChanged);
        }
        public void ApplyLocalizationStrings()
        {
            w_scrollTitle.Content = Pr0fileEditorForms.Localize.HorizontalScroll;
            w_scrollLeftLabel.Content = Pr0fileEditorForms.Localize.HorizontalScrollLeft;
            w_scrollRightLabel.Content = Pr0fileEditorForms.Localize.HorizontalScrollRight;
        }
        /// <summary>
        /// A second call with the same id throws.
        /// </summary>
        public void AddScrollLeftItem(ushort id, string name)
        {
            // The Label is both the item the combo shows and, through its Tag, the way back to the
            // id.
            m_scrollLeftDictionary.Add(id, new Label() { Content = name, Tag = id });
            w_scrollLeftCombo.Items.Refresh();
        }
        /// <summary>
        /// Works like AddScrollLeftItem for the right list, including the exception on a duplicate
        /// id.
        /// </summary>
        public void AddScrollRightItem(ushort id, string name)
        {
            m_scrollRightDictionary.Add(id, new Label() { Content = name, Tag = id });
            w_scrollRightCombo.Items.Refresh();
        }
        /// <summary>
        /// Removing the selected item clears the selection without raising ScrollLeftChanged.
        /// </summary>
        public void RemoveScrollLeftItem(ushort id)
        {
            if (m_scrollLeftDictionary.ContainsKey(id))
            {
                m_scrollLeftDictionary.Remove(id);
                // Resetting to the no-selection id keeps the getter from reporting a removed id:
                // removing 3 while 3 is selected leaves ScrollLeftId at 65535.
                if (m_scrollLeftSelectedId == id)
                {
                    m_scrollLeftSelectedId = ushort.MaxValue;
                }
                // Refresh can drop the removed Label from the selection; with events off the
                // handler only updates the stored id.
                m_sendEvents = false;
                w_scrollLeftCombo.Items.Refresh();
                m_sendEvents = true;
            }
        }
        /// <summary>
        /// Right-hand counterpart of RemoveScrollLeftItem; an unknown id does nothing.
        /// </summary>
        public void RemoveScrollRightItem(ushort id)
        {
            if (m_scrollRightDictionary.ContainsKey(id))
            {
                m_scrollRightDictionary.Remove(id);
                if (m_scrollRightSelectedId == id)
                {
                    m_scrollRightSelectedId = ushort.MaxValue;
                }
                m_sendEvents = false;
                w_scrollRightCombo.Items.Refresh();
                m_sendEvents = true;
            }
        }
        public void UpdateScrollLeftItem(ushort id, string name)
        {
            if (!m_scrollLeftDictionary.ContainsKey(id))
            {
                return;
            }

            // The same Label object is kept, so the dictionary entry, its Tag and the combo's item
            // stay valid after the rename.
            m_scrollLeftDictionary[id].Content = name;

            if (object.Equals(w_scrollLeftCombo.SelectedItem, m_scrollLeftDictionary[id]))
            {
                // Clearing and then reassigning the same Label makes the combo select it again, so
                // its selection box shows the new name; the handler sets the id to 65535 and then
                // back to id, and listeners see neither step.
                m_sendEvents = false;
                w_scrollLeftCombo.SelectedItem = null;
                w_scrollLeftCombo.SelectedItem = m_scrollLeftDictionary[id];
                m_sendEvents = true;
            }
        }
        /// <summary>
        /// Right-hand counterpart of UpdateScrollLeftItem; an unknown id is ignored.
        /// </summary>
        public void UpdateScrollRightItem(ushort id, string name)
        {
            if (!m_scrollRightDictionary.ContainsKey(id))
            {
                return;
            }

            m_scrollRightDictionary[id].Content = name;

            if (w_scrollRightCombo.SelectedItem == m_scrollRightDictionary[id])
            {
                m_sendEvents = false;
                w_scrollRightCombo.SelectedItem = null;
                w_scrollRightCombo.SelectedItem = m_scrollRightDictionary[id];
                m_sendEvents = true;
            }
        }
        private void Event_ScrollLeft_SelectionChanged(object sender, System.EventArgs e)
        {
            // The id comes from the selected Label's Tag, so no dictionary lookup is needed;
            // selecting the Label added with id 4 stores 4.
            Label label = w_scrollLeftCombo.SelectedItem as Label;
            if (label != null)
            {
                m_scrollLeftSelectedId = (ushort)label.Tag;
            }
            else
            {
                // No selected Label maps to the no-selection id.
                m_scrollLeftSelectedId = ushort.MaxValue;
            }

            // The id above is stored even when events are suppressed, so the getter stays in step
            // with the combo.
            if (ScrollLeftChanged != null && m_sendEvents)
            {
                ScrollLeftChanged(this, new AcPanEventArgs(m_scrollLeftSelectedId, label.Content as string));
            }
        }
        /// <summary>
        /// Right-hand counterpart of Event_ScrollLeft_SelectionChanged.
        /// </summary>
        private void Event_ScrollRight_SelectionChanged(object sender, System.EventArgs e)
        {
            Label label = w_scrollRightCombo.SelectedItem as Label;
            if (label != null)
            {
                m_scrollRightSelectedId = (ushort)label.Tag;
            }
            else
            {
                m_scrollRightSelectedId = ushort.MaxValue;
            }

            if (ScrollRightChanged != null && m_sendEvents)
            {
                ScrollRightChanged(this, new AcPanEventArgs(m_scrollRightSelectedId, label.Content as string));
            }
        }
    }
}
