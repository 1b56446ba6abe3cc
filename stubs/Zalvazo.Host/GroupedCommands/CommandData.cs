// Stand-in for the host's grouped command library (Zalvazo.GroupedCommands), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zalvazo.GroupedCommands
{
    /// <summary>A command as the palette shows it: the profile command with its name, image and description.</summary>
    public class CommandData : IDisposable
    {
        private SaiNode.Schema.SD.Command m_command;
        private Bitmap m_image;
        private string m_name;
        private string m_description;

        public CommandData()
        {
            SupportedDevices = new List<Guid>();
        }

        /// <summary>Raised when Command, Image, Name or Description is set.</summary>
        public event EventHandler DataChanged;

        public SaiNode.Schema.SD.Command Command
        {
            get { return m_command; }
            set { m_command = value; OnDataChanged(); }
        }

        public Bitmap Image
        {
            get { return m_image; }
            set { m_image = value; OnDataChanged(); }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; OnDataChanged(); }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; OnDataChanged(); }
        }

        /// <summary>True when the command suits every device; otherwise SupportedDevices lists the device aliases.</summary>
        public bool IsCommonCommand { get; set; }

        public List<Guid> SupportedDevices { get; private set; }

        /// <summary>A copy with its own command node tree and image; handlers of DataChanged are not copied.</summary>
        public CommandData Clone()
        {
            CommandData clone = new CommandData();
            clone.m_command = m_command == null ? null : (SaiNode.Schema.SD.Command)SaiNode.Base.FromXml(m_command.ToXml());
            clone.m_image = m_image == null ? null : (Bitmap)m_image.Clone();
            clone.m_name = m_name;
            clone.m_description = m_description;
            clone.IsCommonCommand = IsCommonCommand;
            clone.SupportedDevices.AddRange(SupportedDevices);
            return clone;
        }

        public void Dispose()
        {
            if (m_image != null)
            {
                m_image.Dispose();
                m_image = null;
            }
            DataChanged = null;
        }

        private void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }
}
