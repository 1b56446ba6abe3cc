// Stand-in for the host's event hub (Zalvazo.ProfileEvents), written from this project's callers.
using System;
using System.Collections.Generic;
using Zalvazo.CustomArgs;

namespace Zalvazo.ProfileEvents
{
    public delegate void ProfileEventHandler<T>(T args);

    /// <summary>One broadcast event: every registered handler is called, in order, on Broadcast.</summary>
    public class ProfileEvent<T>
    {
        private readonly List<ProfileEventHandler<T>> m_handlers = new List<ProfileEventHandler<T>>();

        public void Register(ProfileEventHandler<T> handler)
        {
            lock (m_handlers)
                m_handlers.Add(handler);
        }

        public void Unregister(ProfileEventHandler<T> handler)
        {
            lock (m_handlers)
                m_handlers.Remove(handler);
        }

        public void Broadcast(T args)
        {
            ProfileEventHandler<T>[] handlers;
            lock (m_handlers)
                handlers = m_handlers.ToArray();

            foreach (ProfileEventHandler<T> handler in handlers)
                handler(args);
        }
    }

    public class Events
    {
        public readonly ProfileEvent<NoArgs> LanguageChanged = new ProfileEvent<NoArgs>();
        public readonly ProfileEvent<EventArgs> EditorClosing = new ProfileEvent<EventArgs>();
        public readonly ProfileEvent<DeviceChangedArgs> DeviceChanged = new ProfileEvent<DeviceChangedArgs>();
        public readonly ProfileEvent<NewProfileDataArgs> NewProfileData = new ProfileEvent<NewProfileDataArgs>();
        public readonly ProfileEvent<ControlDataChangeArgs> ControlDataChange = new ProfileEvent<ControlDataChangeArgs>();
        public readonly ProfileEvent<ProfileButtonActivatedChanged> ProfileButtonActivatedChanged = new ProfileEvent<ProfileButtonActivatedChanged>();
        public readonly ProfileEvent<StartupProfileChangedEventArgs> StartupProfileChanged = new ProfileEvent<StartupProfileChangedEventArgs>();
        public readonly ProfileEvent<ProfileRenamedEventArgs> ProfileRenamed = new ProfileEvent<ProfileRenamedEventArgs>();
        public readonly ProfileEvent<DeleteProfileEventArgs> Command_DeleteProfile = new ProfileEvent<DeleteProfileEventArgs>();
        public readonly ProfileEvent<NoArgs> Command_ClearProfile = new ProfileEvent<NoArgs>();
        public readonly ProfileEvent<NoArgs> Command_ActivateProfile = new ProfileEvent<NoArgs>();
        public readonly ProfileEvent<NoArgs> Command_PrintProfile = new ProfileEvent<NoArgs>();
        public readonly ProfileEvent<NoArgs> Command_TestProfile = new ProfileEvent<NoArgs>();
        public readonly ProfileEvent<NoArgs> Command_SaveProfile = new ProfileEvent<NoArgs>();
    }

    public static class EventsInstance
    {
        public static readonly Events Events = new Events();
    }
}
