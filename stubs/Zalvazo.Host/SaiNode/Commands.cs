// Stand-in for the host's profile node library (SaiNode), written from this project's callers:
// the command nodes of a profile. Their fields are kept in Values, so they are saved with the profile.
// The actions of an ActionBlock are plain nodes named "Action" with the values Key, Down and Time (ms).
using System;
using System.Collections;
using System.Collections.Generic;

namespace SaiNode.Schema.SD
{
    /// <summary>A command that a control can be programmed with; Icon is the Guid of its image (blast).</summary>
    public class Command : Base
    {
        public Guid Guid
        {
            get { return ReadGuid("Guid"); }
            set { Values["Guid"] = value.ToString(); }
        }

        public Guid Icon
        {
            get { return ReadGuid("Icon"); }
            set { Values["Icon"] = value.ToString(); }
        }

        private Guid ReadGuid(string key)
        {
            string text;
            Guid guid;
            return Values.TryGetValue(key, out text) && Guid.TryParse(text, out guid) ? guid : Guid.Empty;
        }
    }

    /// <summary>A command made of action blocks (press, repeat, release).</summary>
    public class CommandAction : Command
    {
    }

    public class ActionBlock : Base
    {
        public enum EnumBlockType
        {
            Press,
            Repeat,
            Release
        }

        public EnumBlockType BlockType
        {
            get
            {
                string text;
                EnumBlockType type;
                return Values.TryGetValue("BlockType", out text) && Enum.TryParse(text, out type) ? type : EnumBlockType.Press;
            }
            set { Values["BlockType"] = value.ToString(); }
        }
    }

    /// <summary>The commands of a profile: its Command children.</summary>
    public class CommandList : Base, IEnumerable<Command>
    {
        public IEnumerator<Command> GetEnumerator()
        {
            for (int i = 0; i < NChildren; i++)
            {
                Command command = GetChild(i) as Command;
                if (command != null)
                    yield return command;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A programmable control (button, wheel...); Values["Command"] is the Guid of the command on it.</summary>
    public class ControlProgrammable : Base
    {
    }
}
