using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace Zalvazo.Branding.Mainstream.Profiles
{
    /// <summary>
    /// Catch all remote control class.
    /// This class is a mediator as well.  
    /// </summary>
    public class RemoteProfile : ClassicProfile
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RemoteProfile()
        {
            // The menu's Opened event is forwarded as ContextMenuOpened and is unhooked again in
            // Dispose.
            CommandContextMenu.Opened += Event_CommandContextMenu_Opened;
        }

        public event EventHandler<HandledEventArgs> ApplyProfile;
        public event EventHandler<HandledEventArgs> ResetProfile;
        public event EventHandler ContextMenuOpened;

        #region properities
        /// <summary>
        /// IsTestEnabled property setter
        /// </summary>
        public bool IsTestEnabled
        {
            get { return MenuItem_Test.IsEnabled; }
            set { MenuItem_Test.IsEnabled = value; }
        }

        /// <summary>
        /// IsApplyEnabled property setter
        /// </summary>
        public bool IsApplyEnabled
        {
            get { return MenuItem_Apply.IsEnabled; }
            set { MenuItem_Apply.IsEnabled = value; }
        }

        /// <summary>
        /// IsLinkToProgramEnabled property setter
        /// </summary>
        public bool IsLinkToProgramEnabled
        {
            get { return MenuItem_LinkToProgram.IsEnabled; }
            set { MenuItem_LinkToProgram.IsEnabled = value; }
        }

        /// <summary>
        /// IsSetAsDefaultEnabled property setter
        /// </summary>
        public bool IsSetAsDefaultEnabled
        {
            get { return MenuItem_SetAsDefault.IsEnabled; }
            set { MenuItem_SetAsDefault.IsEnabled = value; }
        }

        /// <summary>
        /// ApplyMenuItem property getter
        /// </summary>
        public MenuItem ApplyMenuItem
        {
            get { return MenuItem_Apply; }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Dispose.   Memory cleanup as necessary.
        /// </summary>
        public override void Dispose()
        {
            // The base is disposed first, then the owner's handlers and the Opened hook are
            // released.
            base.Dispose();
            RemoveEventHandlers(ref ApplyProfile);
            RemoveEventHandlers(ref ResetProfile);
            RemoveEventHandlers(ref ContextMenuOpened);
            CommandContextMenu.Opened -= Event_CommandContextMenu_Opened;
        }

        /// <summary>
        /// Clone.   Called by the ClassicProfile when there is an Apply operation
        /// against the remote control.
        /// </summary>
        /// <returns></returns>
        internal override ClassicProfile Clone()
        {
            // The clone raises Apply, Reset and menu-opened to the same subscribers as this
            // instance. Test and Set As Default are hidden on the clone.
            var mediator = new RemoteProfile();
            CloneEventHandlers(ApplyProfile, ref mediator.ApplyProfile);
            CloneEventHandlers(ResetProfile, ref mediator.ResetProfile);
            CloneEventHandlers(ContextMenuOpened, ref mediator.ContextMenuOpened);
            mediator.MenuItem_Test.Visibility = Visibility.Collapsed;
            mediator.MenuItem_SetAsDefault.Visibility = Visibility.Collapsed;
            return mediator;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Event_Apply_Click override.  Sends an event to 
        /// be consumed by the owner of this class.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Event_Apply_Click(object sender, RoutedEventArgs e)
        {
            // right now, there is no onApply() method that this can use, like it can for other
            // things.  
            if (ApplyProfile == null)
            {
                base.Event_Apply_Click(sender, e);
                return;
            }

            // This point is reached only when a subscriber exists. With none, the base Apply has
            // run above.
            HandledEventArgs a = new HandledEventArgs();
            ApplyProfile(this, a);
            // A subscriber sets Handled to take over Apply. Otherwise the base behaviour runs.
            if (!a.Handled)
            {
                base.Event_Apply_Click(sender, e);
            }
            // Once a subscriber exists, the click is marked handled whichever path ran.
            e.Handled = true;

        }

        /// <summary>
        /// Event_Reset_Click override.  Sends an event to 
        /// be consumed by the owner of this class.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Event_Reset_Click(object sender, RoutedEventArgs e)
        {
            // right now, there is no onApply() method that this can use, like it can for other
            // things.  
            if (ResetProfile == null)
            {
                base.Event_Reset_Click(sender, e);
                return;
            }

            // As with Apply, this is reached only with a subscriber, and Handled decides whether
            // the base Reset runs.
            HandledEventArgs a = new HandledEventArgs();
            ResetProfile(this, a);
            if (!a.Handled)
            {
                base.Event_Reset_Click(sender, e);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Removes each handler in the event listener.
        /// </summary>
        /// <param name="handler">event handler</param>
        private void RemoveEventHandlers(ref EventHandler<HandledEventArgs> handler)
        {
            if (handler != null)
            {
                // The invocation list is copied first, so the loop is not walking the list it
                // removes from.
                Delegate[] d = handler.GetInvocationList();
                foreach (Delegate eh in d)
                {
                    handler -= (EventHandler<HandledEventArgs>)eh;
                }
            }
        }

        /// <summary>
        /// Removes each handler in the event listener.
        /// </summary>
        /// <param name="handler">event handler</param>
        private void RemoveEventHandlers(ref EventHandler handler)
        {
            if (handler != null)
            {
                Delegate[] d = handler.GetInvocationList();
                foreach (Delegate eh in d)
                {
                    handler -= (EventHandler)eh;
                }
            }
        }

        /// <summary>
        /// Clone event handler.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="mediatorHandler"></param>
        private void CloneEventHandlers(EventHandler<HandledEventArgs> handler, ref EventHandler<HandledEventArgs> mediatorHandler)
        {
            if (handler != null)
            {
                Delegate[] d = handler.GetInvocationList();
                foreach (Delegate eh in d)
                {
                    mediatorHandler = (EventHandler<HandledEventArgs>)(Delegate.Combine(mediatorHandler, eh));
                }
            }
        }

        /// <summary>
        /// Clone event handler.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="mediatorHandler"></param>
        private void CloneEventHandlers(EventHandler handler, ref EventHandler mediatorHandler)
        {
            if (handler != null)
            {
                Delegate[] d = handler.GetInvocationList();
                foreach (Delegate eh in d)
                {
                    mediatorHandler = (EventHandler)(Delegate.Combine(mediatorHandler, eh));
                }
            }
        }

        /// <summary>
        /// Event_CommandContextMenu_Opened.
        /// Event for notifying owner the menu is about
        /// to show up.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_CommandContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            if (ContextMenuOpened == null)
                return;

            // Subscribers receive null event args.
            ContextMenuOpened(this, null);
        }
        #endregion
    }
}
