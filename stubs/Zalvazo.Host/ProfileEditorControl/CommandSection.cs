// Stand-in for the host's profile editor library (Zalvazo.ProfileEditorControl), written from this
// project's callers: a section of the device programming view whose receivers take dropped commands.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Zalvazo.CustomArgs;

namespace Zalvazo.ProfileEditorControl
{
    public delegate void DragDropEventHandler(object sender, DragDropEventArgs args);

    /// <summary>What the view hands a command section: drag-drop and tooltip callbacks and its images.</summary>
    public struct CommandReceiverSetup
    {
        public DragDropEventHandler StartDragDrop;
        public DragDropEventHandler StopDragDrop;
        public EventHandler AddToolTip;
        public Adorner DeleteMeAdorner;
        public ImageSource FallbackImage;
        public ImageSource DefaultCommandIcon;
        public ImageSource MouseCommandIcon;
    }

    /// <summary>A group of command receivers (one per programmable control) and the command shown on them.</summary>
    public class CommandSection
    {
        public CommandSection()
        {
            Receivers = new List<CommandReceiver>();
        }

        public string CommandName { get; set; }
        public ImageSource CommandIcon { get; set; }
        public List<CommandReceiver> Receivers { get; private set; }
        public CommandReceiverSetup ReceiverSetup { get; private set; }

        /// <summary>Keeps the setup; each receiver asks the view for its tooltip when the mouse enters it.</summary>
        public void Setup(CommandReceiverSetup setup)
        {
            ReceiverSetup = setup;
        }
    }

    public class CommandReceiver : ContentControl
    {
        public CommandReceiver(CommandSection section)
        {
            CommandSection = section;
            section.Receivers.Add(this);
            MouseEnter += delegate
            {
                if (CommandSection.ReceiverSetup.AddToolTip != null)
                    CommandSection.ReceiverSetup.AddToolTip(this, EventArgs.Empty);
            };
        }

        public CommandSection CommandSection { get; private set; }
    }
}
