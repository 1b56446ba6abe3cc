using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Zalvazo.Branding.Mainstream.Components.PagePips;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for PagePips.xaml
    /// </summary>
    public partial class PagePips : UserControl
    {
        /// <summary>
        /// The pip currently shown as active. It is null when Selected matches no pip's Tag, for
        /// example when Selected is 0.
        /// </summary>
        private PagePip m_selectedPagePip;

        #region Dependency Properties

        /// <summary>
        /// Backing storage for the Orientation DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(PagePips),
                                                                new PropertyMetadata(new PropertyChangedCallback(OrientationProperty_Changed)));

        /// <summary>
        /// Backing storage for the PipMargin DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty PipMarginProperty = DependencyProperty.Register("PipMargin", typeof(Thickness), typeof(PagePips),
                                                                new PropertyMetadata(new PropertyChangedCallback(PipMarginProperty_Changed)));

        /// <summary>
        /// Backing storage for the Count DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty CountProperty = DependencyProperty.Register("Count", typeof(uint), typeof(PagePips), 
                                                                new PropertyMetadata(new PropertyChangedCallback(CountProperty_Changed)));

        /// <summary>
        /// Backing storage for the Selected DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(uint), typeof(PagePips),
                                                                new PropertyMetadata(new PropertyChangedCallback(SelectedProperty_Changed)));

        #endregion Dependency Properties

        #region Events

        /// <summary>
        /// Sends an event message to the client when any of the pips changes pip selection.
        /// </summary>
        public event EventHandler<PagePipSelectedEventArgs> SelectedChanged;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Default ctor.
        /// </summary>
        public PagePips()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the outer margin of each page pip.
        /// </summary>
        [Category("PagePips")]
        [Description("Gets or sets the outer margin of each page pip.")]
        public Thickness PipMargin
        {
            get
            {
                return (Thickness)GetValue(PipMarginProperty);
            }
            set
            {
                SetValue(PipMarginProperty, value);
            }
        }

        /// <summary>
        /// Refers to the number of page pips that are displayed.
        /// </summary>
        [Category("PagePips")]
        [Description("Refers to the number of page pips that are displayed.")]
        public uint Count
        {
            get
            {
                return (uint)GetValue(CountProperty);
            }
            set
            {
                SetValue(CountProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies which child element is selected.
        /// </summary>
        [Category("PagePips")]
        [Description("Gets or sets a value that specifies which child element is selected.")]
        public uint Selected
        {
            get
            {
                return (uint)GetValue(SelectedProperty);
            }
            set
            {
                SetValue(SelectedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the child elements are arranged horizontally or vertically.
        /// </summary>
        [Category("PagePips")]
        [Description("Gets or sets a value that specifies whether the child elements are arranged horizontally or vertically.")]
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Gets or sets the reference of the child page pip that has the Pip.Selected DepdencyProperty set to True.
        /// </summary>
        private PagePip SelectedPagePip
        {
            get
            {
                return m_selectedPagePip;
            }
            set
            {
                // set the old selected pip's Pip.Selected dependency property to False.
                if (m_selectedPagePip != null)
                {
                    // The previous pip is cleared first, so at most one pip ever shows the active
                    // image.
                    m_selectedPagePip.Selected = false;
                }

                // Update the current selected pip to the new pip reference.
                m_selectedPagePip = value;

                // Update the current selected pip's Selected dependency property to True.
                if (value != null)
                {
                    value.Selected = true;
                }
            }
        }

        #endregion Private Properties

        #region Private Methods

        /// <summary>
        /// OnPipMargin property changed handler.
        /// Change all pips margin.
        /// </summary>
        private static void PipMarginProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagePips pagePips = (PagePips)d;
            pagePips.UpdatePipMargins();
        }

        /// <summary>
        /// OnCount property changed handler.
        /// Change the amount of displayed pips. Also update the pips margin and overall selected state.
        /// </summary>
        private static void CountProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagePips pagePips = (PagePips)d;
            // Order matters. New pips start inactive and with a default margin, so the margins and
            // the highlight must be applied after the rebuild.
            pagePips.UpdateVisualPipCount();
            pagePips.UpdatePipMargins();
            pagePips.UpdateSelectedPip();
        }

        /// <summary>
        /// OnSelected property changed handler.
        /// Update the selection of the visual pips.
        /// </summary>
        private static void SelectedProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagePips pagePips = (PagePips)d;
            pagePips.UpdateSelectedPip();
        }

        /// <summary>
        /// OnOrientation property changed handler.
        /// Change the orientation of the pips.
        /// </summary>
        private static void OrientationProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Change the amount of pips that are displayed.
        /// </summary>
        private void UpdateVisualPipCount()
        {
            // All pips are recreated on every Count change. Any pip held in SelectedPagePip is
            // then no longer in the panel until UpdateSelectedPip runs.
            w_mainPanel.Children.Clear();

            for (uint i = 0; i < Count; i++)
            {
                PagePip pip = new PagePip();
                pip.Click += Event_Pip_Click;
                // Tags are 1-based: Count 3 gives tags 1, 2 and 3. Selected 0 therefore matches no
                // pip. The tag is a boxed uint, and the readers unbox it as exactly that type.
                pip.Tag = i + 1;
                w_mainPanel.Children.Add(pip);
            }

            // Bug fix that handles a change in the selected property that falls outside the bounds of the new count.
            if (Selected >= Count)
            {
                // Example: Count 3 with Selected 5 becomes Selected 3, the last pip. If this
                // changes Selected, its own callback runs UpdateSelectedPip, and
                // CountProperty_Changed then runs it again, so SelectedChanged can be raised
                // twice.
                Selected = Count;
            }
        }

        /// <summary>
        /// Update the visual pip's margin.
        /// </summary>
        private void UpdatePipMargins()
        {
            // Only PagePip children are expected in the panel. Any other child type would make
            // this cast throw.
            foreach (PagePip pip in w_mainPanel.Children)
            {
                pip.Margin = PipMargin;
            }
        }

        /// <summary>
        /// Update the visual pip's selected state.
        /// </summary>
        private void UpdateSelectedPip()
        {
            // Resetting first means a Selected value with no matching Tag leaves every pip
            // inactive.
            SelectedPagePip = null;
            uint index;
            foreach (PagePip pip in w_mainPanel.Children)
            {
                index = (uint)pip.Tag;
                if (index == Selected)
                {
                    // Set the new SelectedPagePip pip.
                    SelectedPagePip = pip;
                }
            }

            // Raised on every update, including Count changes where the index stays the same. The
            // value is 1-based, and 0 means no pip is active.
            if (SelectedChanged != null)
            {
                // Emit a SelectedChange event with the newly discovered index.
                SelectedChanged(this, new PagePipSelectedEventArgs(Selected));
            }
        }

        /// <summary>
        /// Page pip click event.
        /// If the clicked page pip has a different Tag property the new tag will 
        /// be used to update the current selected page pip.
        /// </summary>
        private void Event_Pip_Click(object sender, EventArgs e)
        {
            PagePip pip = sender as PagePip;
            // Check if the pip param is null and return.
            if (pip == null)
            {
                return;
            }

            // Clicking the pip that is already selected sets the same value. The property's change
            // callback then does not run, and no SelectedChanged is raised.
            uint idx = (uint)pip.Tag;
            // Update the Selected property
            Selected = idx;
        }

        #endregion Private Methods

    }

    /// <summary>
    /// A custom event for  pip selection change.
    /// </summary>
    public class PagePipSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the 1-based pip index at the time of the update, or 0 when no pip matched.
        /// </summary>
        private uint m_selected;

        #region Constructors

        public PagePipSelectedEventArgs(uint selected)
        {
            m_selected = selected;
        }

        #endregion Constructors

        #region Public Methods

        public uint Selected
        {
            get { return m_selected; }
        }

        #endregion Public Methods
    }

}
