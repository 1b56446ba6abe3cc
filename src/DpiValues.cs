namespace Zalvazo.Branding.Mainstream {
    /// <summary>
    /// When linked, both axes always hold the same value. Any setter copies the written or current
    /// X value across.
    /// </summary>
    public struct DpiValues {
        private uint m_x;
        private uint m_y;
        private bool m_linked;

        /// <summary>
        /// Initializes a new instance of the <see cref="DpiValues"/> struct.
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="linked">linked</param>
        public DpiValues(uint x, uint y, bool linked) {
            // The constructor does not enforce linking, so new DpiValues(400, 800, true) keeps X
            // and Y different until a setter runs.
            m_x = x;
            m_y = y;
            m_linked = linked;
        }

        /// <summary>
        /// Gets or sets XAxis
        /// </summary>
        public uint XAxis {
            get {
                return m_x;
            }

            set {
                m_x = value;

                if (m_linked) {
                    m_y = m_x;
                }
            }
        }

        /// <summary>
        /// Gets or sets YAxis
        /// </summary>
        public uint YAxis {
            get {
                return m_y;
            }

            set {
                m_y = value;

                if (m_linked) {
                    m_x = m_y;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Linked
        /// </summary>
        public bool Linked {
            get {
                return m_linked;
            }

            set {
                m_linked = value;

                // Linking copies X onto Y, so X wins. For example, with X at 400 and Y at 800,
                // both become 400.
                if (m_linked) {
                    m_y = m_x;
                }
            }
        }
    }
}
