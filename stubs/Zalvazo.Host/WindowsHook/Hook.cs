// Stand-in for the host's Windows hook library (Zalvazo.WindowsHook), written from this project's
// callers. No system hook is installed: while installed, HookInvoked is raised every 16 ms on the
// thread that installed it, the way a low-level mouse hook reports moves, and never after Uninstall.
using System;
using System.Windows.Threading;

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
        private DispatcherTimer m_timer;

        public Hook(HookType type, HookScope scope)
        {
        }

        public event EventHandler<HookEventArgs> HookInvoked;

        public void Install()
        {
            if (m_timer != null)
                return;
            m_timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(16) };
            m_timer.Tick += Invoke;
            m_timer.Start();
        }

        public void Uninstall()
        {
            if (m_timer == null)
                return;
            m_timer.Stop();
            m_timer = null;
        }

        private void Invoke(object sender, EventArgs e)
        {
            EventHandler<HookEventArgs> handler = HookInvoked;
            if (handler != null)
                handler(this, new HookEventArgs());
        }
    }
}
