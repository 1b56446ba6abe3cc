// Stand-in for the host's profile editor library (Zalvazo.ProfileEditorControl), written from this
// project's callers: a section of the device programming view whose receivers take dropped commands,
// each standing for one programmable control of the open profile.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using SaiNode.Schema.SD;
using Zalvazo.CustomArgs;
using Zalvazo.GroupedCommands;
using Zalvazo.Helpers;
using Zalvazo.Interfaces;
using Zalvazo.ProfileControl;
using Zalvazo.ProfileEvents;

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

    /// <summary>
    /// One programmable control of the open profile (a ControlProgrammable named by the receiver's
    /// Content): a dropped command is put on it, the command can be dragged to another receiver,
    /// and its delete marker clears it.
    /// </summary>
    public class CommandReceiver : ContentControl
    {
        private Adorner m_deleteMarker;

        public CommandReceiver(CommandSection section)
        {
            CommandSection = section;
            section.Receivers.Add(this);
            AllowDrop = true;
            Drop += (sender, e) =>
            {
                CommandData data = e.Data.GetData(typeof(CommandData)) as CommandData;
                if (data != null && data.Command != null)
                    Assign(data);
            };
            MouseEnter += delegate
            {
                Command command = AssignedCommand();
                CommandSection.CommandName = command == null ? string.Empty : command.Name;
                CommandSection.CommandIcon = command == null ? null : Icon(ProfileOperations.GetBitmapAssociatedWithCommand(command.Guid));
                if (CommandSection.ReceiverSetup.AddToolTip != null)
                    CommandSection.ReceiverSetup.AddToolTip(this, EventArgs.Empty);
                ShowDeleteMarker(command);
            };
            MouseLeave += delegate { HideDeleteMarker(); };
        }

        public CommandSection CommandSection { get; private set; }

        /// <summary>Dragging a receiver that holds a command drags that command.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Command command = e.LeftButton == MouseButtonState.Pressed ? AssignedCommand() : null;
            if (command == null)
                return;
            CommandData data = new CommandData { Command = command, Name = command.Name, Image = ProfileOperations.GetBitmapAssociatedWithCommand(command.Guid) };
            CommandReceiverSetup setup = CommandSection.ReceiverSetup;
            if (setup.StartDragDrop != null)
                setup.StartDragDrop(this, new DragDropEventArgs(true, Icon(data.Image)));
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            if (setup.StopDragDrop != null)
                setup.StopDragDrop(this, new DragDropEventArgs(false, null));
        }

        /// <summary>Adds the command (and its image) to the profile when missing and programs the control with it.</summary>
        private void Assign(CommandData data)
        {
            Command command = data.Command;
            if (ProfileDoc.Instance.Profile.CurrentProfile == null)
                return;
            if (ProfileOperations.FindCommand(command.Guid) == null)
            {
                ProfileOperations.AddCommandToCommandList(command);
                if (data.Image != null && command.Icon == Guid.Empty)
                    ProfileOperations.AssignImageToCommand(command, data.Image);
                else if (data.Image != null)
                    ProfileOperations.AddImageToBlastList(data.Image, command.Icon);
            }
            Program(command.Guid.ToString());
        }

        /// <summary>Sets (or, for null, clears) the control's command and tells the program.</summary>
        private void Program(string commandGuid)
        {
            ControlProgrammable control = Control(true);
            if (commandGuid == null)
                control.Values.Remove("Command");
            else
                control.Values["Command"] = commandGuid;
            ProfileDoc.Instance.Profile.IsDirty = true;
            EventsInstance.Events.ControlDataChange.Broadcast(new ControlDataChangeArgs(control));
        }

        /// <summary>The profile's node for this control; added when add is set and it is missing.</summary>
        private ControlProgrammable Control(bool add)
        {
            Profile profile = ProfileDoc.Instance.Profile.CurrentProfile;
            if (profile == null)
                return null;
            for (int i = 0; i < profile.NChildren; i++)
            {
                ControlProgrammable control = profile.GetChild(i) as ControlProgrammable;
                if (control != null && control.Name == Content as string)
                    return control;
            }
            if (!add)
                return null;
            ControlProgrammable added = new ControlProgrammable { Name = Content as string };
            added.Parent = profile;
            return added;
        }

        private Command AssignedCommand()
        {
            ControlProgrammable control = Control(false);
            string text;
            Guid guid;
            if (control == null || !control.Values.TryGetValue("Command", out text) || !Guid.TryParse(text, out guid))
                return null;
            return ProfileOperations.FindCommand(guid);
        }

        /// <summary>The command's image, or the view's default command icon for a command without one.</summary>
        private ImageSource Icon(System.Drawing.Bitmap image)
        {
            return image == null ? CommandSection.ReceiverSetup.DefaultCommandIcon : ImageHelpers.ConvertToBitmapSource(image);
        }

        private void ShowDeleteMarker(Command command)
        {
            ISelfCreatingAdorner marker = CommandSection.ReceiverSetup.DeleteMeAdorner as ISelfCreatingAdorner;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (command == null || marker == null || layer == null || m_deleteMarker != null)
                return;
            m_deleteMarker = marker.CreateNewAdorner(this);
            m_deleteMarker.MouseLeftButtonDown += (sender, e) =>
            {
                Program(null);
                RemoveDeleteMarker();
                e.Handled = true;
            };
            m_deleteMarker.MouseLeave += delegate { HideDeleteMarker(); };
            layer.Add(m_deleteMarker);
        }

        /// <summary>Kept while the mouse is on the receiver or on the marker itself.</summary>
        private void HideDeleteMarker()
        {
            if (m_deleteMarker != null && !IsMouseOver && Mouse.DirectlyOver != m_deleteMarker)
                RemoveDeleteMarker();
        }

        private void RemoveDeleteMarker()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
                layer.Remove(m_deleteMarker);
            m_deleteMarker = null;
        }
    }
}
