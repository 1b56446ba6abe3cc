// Stand-in for the host's Windows hook library (Zalvazo.WindowsHook), written from this project's
// callers. No system hook is installed: while installed, HookInvoked is raised on a timer thread
// every 16 ms, the way a low-level mouse hook reports moves.
using System;
using System.Threading;

namespace Zalvazo.WindowsHook
{
    public enum HookType
    {
        WH_KEYBOARD_LL = 13,
        WH_MOUSE_LL = 14
    }

    public enum HookScope
    {
        Thread,
        Global
    }

    public class HookEventArgs : EventArgs
    {
    }

    public class Hook
    {
        private Timer m_timer;

        public Hook(HookType type, HookScope scope)
        {
        }

        public event EventHandler<HookEventArgs> HookInvoked;

        public void Install()
        {
            if (m_timer == null)
                m_timer = new Timer(Invoke, null, 0, 16);
        }

        public void Uninstall()
        {
            if (m_timer == null)
                return;
            m_timer.Dispose();
            m_timer = null;
        }

        private void Invoke(object state)
        {
            EventHandler<HookEventArgs> handler = HookInvoked;
            if (handler != null)
                handler(this, new HookEventArgs());
        }
    }
}
