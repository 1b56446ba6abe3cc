// Stand-in for the host's profile editor library (Zalvazo.ProfileEditorControl), written from this
// project's callers. The open profile document: a SaiNode tree read from and written to an XML file.
using System;
using System.Xml.Linq;
using SaiNode.Schema.SD;

namespace Zalvazo.ProfileEditorControl
{
    public class ProfileDoc
    {
        private static readonly ProfileDoc s_instance = new ProfileDoc();

        public static ProfileDoc Instance { get { return s_instance; } }

        public ProfileDocument Profile { get; private set; } = new ProfileDocument();
    }

    public class ProfileDocument
    {
        public ProfileDocument()
        {
            Doc = new Document();
        }

        public Document Doc { get; private set; }

        /// <summary>True after a change to the open profile that has not been saved.</summary>
        public bool IsDirty { get; set; }

        public bool IsProfileLoaded { get { return CurrentProfile != null; } }

        public Profile CurrentProfile { get { return Doc.Root; } }

        /// <summary>Raised when a document was opened or created; the host's NewProfileData event follows it.</summary>
        public event EventHandler NewDoc;

        /// <summary>Raised before the document is written, with the path it goes to.</summary>
        public event EventHandler<SavingDocEventArgs> SavingDoc;

        public void OnNewDoc()
        {
            IsDirty = false;
            if (NewDoc != null)
                NewDoc(this, EventArgs.Empty);
            Zalvazo.ProfileEvents.EventsInstance.Events.NewProfileData.Broadcast(new Zalvazo.CustomArgs.NewProfileDataArgs());
        }

        public void OnSavingDoc(string path)
        {
            if (SavingDoc != null)
                SavingDoc(this, new SavingDocEventArgs(path));
        }
    }

    public class SavingDocEventArgs : EventArgs
    {
        public SavingDocEventArgs(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public class Document
    {
        public Document()
        {
            Title = new DocTitle();
            File = new DocFile(this);
        }

        public DocTitle Title { get; private set; }
        public DocFile File { get; private set; }
        public Profile Root { get; internal set; }
    }

    public class DocTitle
    {
        public string Path { get; set; }
    }

    public class DocFile
    {
        private readonly Document m_doc;

        internal DocFile(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>Starts an empty profile.</summary>
        public void New()
        {
            m_doc.Root = new Profile();
            m_doc.Title.Path = null;
        }

        /// <summary>Reads a profile file; false (and the document unchanged) when it can't be read as one.</summary>
        public bool Open(string path)
        {
            try
            {
                Profile profile = SaiNode.Base.FromXml(XDocument.Load(path).Root) as Profile;
                if (profile == null)
                    return false;
                m_doc.Root = profile;
                m_doc.Title.Path = path;
                ProfileDoc.Instance.Profile.IsDirty = false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Save(string path)
        {
            if (m_doc.Root == null)
                m_doc.Root = new Profile();
            new XDocument(m_doc.Root.ToXml()).Save(path);
            ProfileDoc.Instance.Profile.IsDirty = false;
        }
    }
}
