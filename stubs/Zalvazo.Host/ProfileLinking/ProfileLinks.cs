// Stand-in for the host's profile linking library (Zalvazo.ProfileLinking), written from this project's callers:
// links from a program to the profile to use with it, kept in a links file (an ini-style text file with one
// "program|profile" line a link under [ProfileLinks]).
using System;
using System.Collections.Generic;
using System.IO;

namespace Zalvazo.ProfileLinking
{
    public class ProfileLink
    {
        /// <summary>Program is the full path of an existing program file, empty otherwise.</summary>
        public ProfileLink(string program, string profile)
        {
            Program = !string.IsNullOrEmpty(program) && System.IO.File.Exists(program) ? Path.GetFullPath(program) : string.Empty;
            Profile = profile;
        }

        public string Program { get; private set; }
        public string Profile { get; private set; }
    }

    public class ProfileLinkEventArgs : EventArgs
    {
        public ProfileLinkEventArgs(ProfileLink link)
        {
            Link = link;
        }

        public ProfileLink Link { get; private set; }
    }

    public class ProfileLinkCollection
    {
        private const string Section = "[ProfileLinks]";

        private readonly List<ProfileLink> m_links = new List<ProfileLink>();
        private string m_filename;

        public event EventHandler<ProfileLinkEventArgs> ProfileLinkAdded;
        public event EventHandler<ProfileLinkEventArgs> ProfileLinkRemoved;

        /// <summary>Reads the links file (none yet: no links); Save writes back to it.</summary>
        public void Load(string filename)
        {
            m_filename = filename;
            m_links.Clear();
            if (!System.IO.File.Exists(filename))
                return;
            foreach (string line in System.IO.File.ReadAllLines(filename))
            {
                string[] parts = line.Split('|');
                if (parts.Length == 2)
                    m_links.Add(new ProfileLink(parts[0], parts[1]));
            }
        }

        public void Save()
        {
            List<string> lines = new List<string> { Section };
            foreach (ProfileLink link in m_links)
                lines.Add(link.Program + "|" + link.Profile);
            System.IO.File.WriteAllLines(m_filename, lines);
        }

        /// <summary>False (and nothing added) when the same program is already linked to the same profile.</summary>
        public bool Add(ProfileLink link)
        {
            foreach (ProfileLink existing in m_links)
                if (string.Equals(existing.Program, link.Program, StringComparison.OrdinalIgnoreCase) && string.Equals(existing.Profile, link.Profile, StringComparison.OrdinalIgnoreCase))
                    return false;
            m_links.Add(link);
            if (ProfileLinkAdded != null)
                ProfileLinkAdded(this, new ProfileLinkEventArgs(link));
            return true;
        }

        public void Remove(ProfileLink link)
        {
            if (m_links.Remove(link) && ProfileLinkRemoved != null)
                ProfileLinkRemoved(this, new ProfileLinkEventArgs(link));
        }

        /// <summary>Removes every link to the profile file.</summary>
        public void Remove(string profile)
        {
            foreach (ProfileLink link in FindProfile(profile))
                Remove(link);
        }

        /// <summary>The links to the profile file.</summary>
        public List<ProfileLink> FindProfile(string profile)
        {
            return m_links.FindAll(link => string.Equals(link.Profile, profile, StringComparison.OrdinalIgnoreCase));
        }
    }
}
