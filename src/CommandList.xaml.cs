/*
 * Keeps a panel of CommandViewer controls, one for each command Guid, and lets callers add, find,
 * remove and enumerate the CommandData they show. When alphabetical sorting is on, a
 * SortedDictionary keyed by command name decides where each viewer goes in the panel. Names that
 * clash get trailing spaces so every key is distinct. Removing an entry takes it out of both the
 * panel and the dictionary before disposing the viewer and the data, and Dispose and Clear dispose
 * every viewer that is still shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zalvazo.GroupedCommands;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    ///     Interaction logic for CommandList.xaml
    /// </summary>
    public partial class CommandList : UserControl, IEnumerable, IDisposable
    {
        #region Data Members

        /// <summary>
        /// Once set to true it is never turned off here: assigning false stops sorted insertion for
        /// later adds but keeps the current order.
        /// </summary>
        private bool m_sortAlphabetically;
        /// <summary>
        /// Maps unique name keys to viewers and mirrors the panel's order while sorting is on;
        /// viewers added while unsorted are not entered until Sort runs.
        /// </summary>
        private SortedDictionary<string, CommandViewer> m_sorted = new SortedDictionary<string, CommandViewer>();

        #endregion

        #region Constructors

        public CommandList()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public bool AlphabeticallySorted
        {
            set
            {
                // Turning sorting on reorders what is already shown; turning it off only changes
                // where future additions go.
                m_sortAlphabetically = value;
                if (m_sortAlphabetically)
                {
                    Sort();
                }
            }
        }

        #endregion

        #region Public Overridden Methods

        public IEnumerator GetEnumerator()
        {
            // The enumerator takes a snapshot of the commands, so adding or removing during
            // enumeration does not affect it.
            return new MyEnumerator(w_commands.Children);
        }

        #endregion

        #region Public Methods

        public void Add(CommandData command)
        {
            CommandViewer viewer = new CommandViewer();

            viewer.Command = command;
            // Through the Command setter the viewer keeps its own clone, so a rejected viewer can
            // be disposed without touching the caller's command.
            if (!Add(viewer))
            {
                // It doesn't know who owns command, so CommandViewer doesn't dispose it when it's discarded.  This is ours.
                // We can safely discard it if nobody's using it.
                viewer.Dispose();
            }
        }

        public bool Add(CommandViewer viewer)
        {
            // Uniqueness is by command Guid: a second add with the same Guid is refused and
            // returns false.
            if (ContainsCommand(viewer.Command.Command.Guid))

                return (false);

            if (m_sortAlphabetically) // Since we're sorting, don't add it at position 0 or x
            {
                // Adding to m_sorted first lets the loop below read the new viewer's rank straight
                // from the dictionary's key order.
                m_sorted.Add(GetUniqueName(viewer.Command.Command.Name), viewer);

                // The index is the number of keys that sort before the new one. With keys Alpha,
                // Copy and Paste, adding Delete stops the count at 2, so it is inserted between
                // Copy and Paste.
                int index = 0;
                foreach (CommandViewer item in m_sorted.Values)
                {
                    if (item == viewer)
                    {
                        break;
                    }
                    index++;
                }

                w_commands.Children.Insert(index, viewer);
            }
            else
            {
                // When not sorting, new viewers go at the end and are not entered in m_sorted.
                w_commands.Children.Add(viewer);
            }

            return (true);
        }

        public bool ContainsCommand(Guid commandGuid)
        {
            return (GetCommand(commandGuid) != null);
        }

        public CommandData GetCommand(Guid commandGuid)
        {
            CommandData data = null;
            // Linear scan of the panel; the first viewer whose command has a matching Guid wins,
            // and null means none was found.
            foreach (CommandViewer item in w_commands.Children)
            {
                if (item.Command.Command.Guid == commandGuid)
                {
                    data = item.Command;
                    break;
                }
            }
            return (data);
        }

        /// <summary>
        ///     Removes the class from the list, and disposes it.
        /// </summary>
        /// <param name="commandGuid"></param>
        public void Remove(Guid commandGuid)
        {
            CommandData data = GetCommand(commandGuid);
            if (data == null)
                return;

            // Passes on the viewer's own CommandData, so the lookup and the removal match the same
            // object.
            Remove(data);
        }

        /// <summary>
        ///     Removes the class from the CommandList, and disposes it.
        /// </summary>
        /// <param name="data"></param>
        public void Remove(CommandData data)
        {
            CommandViewer match = null;
            // Matches by == on the CommandData held by each viewer, not by Guid, so a copy with an
            // equal Guid will not match.
            foreach (CommandViewer item in w_commands.Children)
            {
                if (item.Command == data)
                {
                    match = item;
                    break;
                }
            }

            if (match != null)
            {
                w_commands.Children.Remove(match);
            }

            // The sorted map is searched separately because viewers added while unsorted are not
            // in it.
            if (m_sorted != null)
            {
                string key = null;

                foreach (KeyValuePair<string, CommandViewer> item in m_sorted)
                {
                    if (item.Value.Command == data)
                    {
                        key = item.Key;
                        break;
                    }
                }

                if (key != null)
                {
                    m_sorted.Remove(key);
                }
            }

            if (match != null)
            {
                match.Dispose();    // Dispose of the UI
            }
            // Disposal comes after both collections have dropped their references; data is
            // disposed even when no viewer held it.
            data.Dispose();     // Dispose of the data (Will dispose of CommandSequence (CommandFactory?))
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Disposing the list is the same as clearing it: every viewer is disposed and both
            // collections are emptied.
            Clear();
        }

        public void Clear()
        {
            // Viewers are disposed before the panel is cleared, while the collection can still be
            // walked.
            foreach (CommandViewer item in w_commands.Children)
            {
                item.Dispose();
            }
            w_commands.Children.Clear();
            m_sorted.Clear();
        }

        #endregion

        #region Private Methods

        private void Sort()
        {
            // Rebuilds the map from the current panel, then refills the panel in key order, which
            // makes the panel and m_sorted match again.
            m_sorted.Clear();
            foreach (CommandViewer item in w_commands.Children)
            {
                m_sorted.Add(GetUniqueName(item.Command.Command.Name), item);
            }

            w_commands.Children.Clear();
            foreach (var item in m_sorted)
            {
                w_commands.Children.Add(item.Value);
            }
        }

        /// <summary>
        ///     Adds spaces to the name to make it unique.
        ///     255 seems like a reasonable stopping point.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetUniqueName(string name)
        {
            // Appends one space at a time until the key is free, so a second Copy becomes "Copy "
            // and a third "Copy  ". Once the name grows past 255 characters, null is returned.
            while (m_sorted.ContainsKey(name))
            {
                name += " ";
                if (name.Length > 255)
                {
                    return null;
                }
            }
            return (name);
        }

        #endregion

        #region Nested Classes

        private class MyEnumerator : IEnumerator
        {
            /// <summary>
            /// Starts before the first element, so MoveNext must be called before Current is read.
            /// </summary>
            int position = -1;

            public MyEnumerator(UIElementCollection list)
            {
                // Copies each viewer's CommandData up front; the enumerator keeps no reference to
                // the panel itself.
                List = new List<CommandData>();
                foreach (CommandViewer item in list)
                {
                    List.Add(item.Command);
                }
            }

            public List<CommandData> List
            {
                get;
                set;
            }

            public object Current
            {
                get
                {
                    try
                    {
                        return List[position];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            public bool MoveNext()
            {
                position++;
                // Advances first and then reports whether the new position is still inside the
                // snapshot.
                return (position < List.Count);
            }

            public void Reset()
            {
                position = -1;
            }
        }

        #endregion
    }
}
