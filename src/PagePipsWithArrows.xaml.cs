using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// User control used to change pages.
    /// 
    /// A set of settings were set to be customized:
    /// LeftArrow - A <see cref="WPF_ControlLib.ImageButton"/> used to select the previous pip
    /// RightArrow - A <see cref="WPF_ControlLib.ImageButton"/> used to select the next pip
    /// PagePips - A <see cref="PagePips"/> control.
    /// </summary>
    public partial class PagePipsWithArrows : UserControl
    {
        public event EventHandler<PagePipSelectedEventArgs> SelectedChanged;

        /// <summary>
        /// How many pips are in the <see cref="PagePipsWithArrows"/>.
        /// </summary>
        [Category("PagePips")]
        public uint     Count
        {
            // Pips are numbered from 1 to Count.
            get { return w_pagePips.Count; }
            set { w_pagePips.Count = value; }
        }

        /// <summary>
        /// The selected pip of the <see cref="PagePipsWithArrows"/>.
        /// </summary>
        [Category("PagePips")]
        public uint     Selected
        {
            get { return w_pagePips.Selected; }
            set { w_pagePips.Selected = value; }
        }

        public PagePips PagePips
        {
            get { return this.w_pagePips; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PagePipsWithArrows()
        {
            InitializeComponent();
            UpdatePageArrows();
        }

        /// <summary>
        /// Update the left and right <see cref="WPF_ControlLib.ImageButton"/>'s enabled property
        /// </summary>
        private void    UpdatePageArrows()
        {
            //  Initialize
            w_pageLeft.IsEnabled = true;
            // Both arrows start enabled and each is switched off at its end; with Count 1 and
            // Selected 1, or with no pip selected and Count 0, both are disabled.
            w_pageRight.IsEnabled = true;

            //  Determine
            if (w_pagePips.Selected <= 1)
            {
                w_pageLeft.IsEnabled = false;
            }
            if (w_pagePips.Selected == w_pagePips.Count)
            {
                w_pageRight.IsEnabled = false;
            }
        }

        /// <summary>
        /// Left pip click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void    Event_PageLeft_Click(object sender, RoutedEventArgs e)
        {
            // Arrows are enabled only by UpdatePageArrows, so this click is expected only when
            // Selected is above 1; for a uint, 0 - 1 would wrap to UInt32.MaxValue.
            w_pagePips.Selected -= 1;
        }

        /// <summary>
        /// Right pip click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void    Event_PageRight_Click(object sender, RoutedEventArgs e)
        {
            // Expected only when Selected is below Count, as UpdatePageArrows disables this arrow
            // at the last pip.
            w_pagePips.Selected += 1;
        }

        /// <summary>
        /// Changes the selected pip and call the SelectedChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void    Event_PagePips_SelectedChanged(object sender, PagePipSelectedEventArgs e)
        {
            // Arrow states are refreshed before SelectedChanged is raised, so subscribers see them
            // already updated.
            UpdatePageArrows();

            // The PagePips event args are forwarded unchanged, with this control as sender.
            if (SelectedChanged != null) { SelectedChanged(this, e); }
        }
    }
}
