/*
 * Event data that carries an unsigned 16-bit id and a name, both set once in the constructor and
 * then exposed read-only.
 */
using System;

namespace Zalvazo.Branding.Mainstream
{
    public class AcPanEventArgs : EventArgs
    {
        public AcPanEventArgs(ushort id, string name)
        {
            m_id = id;
            m_name = name;
        }

        private ushort m_id;
        public ushort Id { get { return m_id; } }

        private string m_name;
        public string Name { get { return m_name; } }
    }
}
