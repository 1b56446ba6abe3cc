// Stand-in for the host's Windows hook library (Zalvazo.WindowsHook), written from this project's
// callers. No system hook is installed: HookInvoked is raised only through Invoke, by whoever plays
// the system's part.
using System;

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
        public Hook(HookType type, HookScope scope)
        {
            Type = type;
            Scope = scope;
        }

        public event EventHandler<HookEventArgs> HookInvoked;

        public HookType Type { get; private set; }
        public HookScope Scope { get; private set; }
        public bool IsInstalled { get; private set; }

        public void Install()
        {
            IsInstalled = true;
        }

        public void Uninstall()
        {
            IsInstalled = false;
        }

        /// <summary>Raises HookInvoked while the hook is installed.</summary>
        public void Invoke()
        {
            if (IsInstalled && HookInvoked != null)
                HookInvoked(this, new HookEventArgs());
        }
    }
}
