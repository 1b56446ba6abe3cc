// Stand-in for the host's profile control library (Zalvazo.ProfileControl), written from this project's callers.
// Commands live in the open profile's CommandList; their images ("blasts") are PNG data (base64) in nodes named
// "Blast" under a node named "BlastList"; a ControlProgrammable holds the Guid of its command in Values["Command"].
// Each change marks the profile dirty and is broadcast through ControlDataChange.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SaiNode;
using SaiNode.Schema.SD;
using Zalvazo.CustomArgs;
using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileEvents;

namespace Zalvazo.ProfileControl
{
    public static class ProfileOperations
    {
        public static readonly Size PreferedBlastImageSize = new Size(64, 64);

        /// <summary>A new command with its own Guid, in no profile yet.</summary>
        public static Command CreateNewCommand()
        {
            CommandAction command = new CommandAction();
            command.Guid = Guid.NewGuid();
            command.Name = Pr0fileEditorForms.Localize.Command;
            return command;
        }

        /// <summary>Adds the press, repeat and release blocks the command lacks.</summary>
        public static void CompleteCommand(Command command)
        {
            foreach (ActionBlock.EnumBlockType type in Enum.GetValues(typeof(ActionBlock.EnumBlockType)))
            {
                bool found = false;
                for (int i = 0; i < command.NChildren; i++)
                {
                    ActionBlock block = command.GetChild(i) as ActionBlock;
                    found |= block != null && block.BlockType == type;
                }
                if (!found)
                    new ActionBlock { BlockType = type }.Parent = command;
            }
        }

        public static Command FindCommand(Guid commandGuid)
        {
            foreach (Command command in ProfileParts.Instance.CommandList)
                if (command.Guid == commandGuid)
                    return command;
            return null;
        }

        public static void AddCommandToCommandList(Command command)
        {
            CommandList list = ProfileParts.Instance.CommandList;
            command.Parent = list;
            Changed(list);
        }

        public static void RemoveCommandFromCommandList(Command command)
        {
            CommandList list = ProfileParts.Instance.CommandList;
            if (command == null || command.Parent != list)
                return;
            command.Parent = null;
            Changed(list);
        }

        /// <summary>Removes the command with this Guid, and its blast when no other command uses it if removeBlast.</summary>
        public static void RemoveCommandFromCommandList(Guid commandGuid, bool removeBlast)
        {
            Command command = FindCommand(commandGuid);
            if (command == null)
                return;
            RemoveCommandFromCommandList(command);
            if (removeBlast)
                TryRemoveBlastFromBlastList(command.Icon);
        }

        /// <summary>Removes the command unless a control is programmed with it.</summary>
        public static bool TryRemoveCommandFromCommandList(Guid commandGuid)
        {
            Command command = FindCommand(commandGuid);
            if (command == null || IsCommandAssigned(commandGuid))
                return false;
            RemoveCommandFromCommandList(command);
            return true;
        }

        public static void RenameCommand(Guid commandGuid, string name)
        {
            Command command = FindCommand(commandGuid);
            if (command == null)
                return;
            command.Name = name;
            Changed(command);
        }

        /// <summary>The target's action blocks are replaced by the source's.</summary>
        public static void MoveCommandData(CommandAction target, CommandAction source)
        {
            if (target == null || source == null || target == source)
                return;
            for (int i = target.NChildren - 1; i >= 0; i--)
                if (target.GetChild(i) is ActionBlock)
                    target.GetChild(i).Parent = null;
            for (int i = source.NChildren - 1; i >= 0; i--)
                if (source.GetChild(i) is ActionBlock)
                    source.GetChild(i).Parent = target;
            Changed(target);
        }

        public static bool IsCommandAssigned(Guid commandGuid)
        {
            return IsAssigned(ProfileDoc.Instance.Profile.CurrentProfile, commandGuid.ToString());
        }

        /// <summary>The commands of the list that no control is programmed with.</summary>
        public static List<Guid> UnusedCommandGuids()
        {
            List<Guid> unused = new List<Guid>();
            foreach (Command command in ProfileParts.Instance.CommandList)
                if (!IsCommandAssigned(command.Guid))
                    unused.Add(command.Guid);
            return unused;
        }

        /// <summary>Stores the image as a new blast and returns its Guid.</summary>
        public static Guid AddImageToBlastList(Bitmap image)
        {
            return AddImageToBlastList(image, Guid.NewGuid());
        }

        /// <summary>Stores the image as the blast with this Guid (replacing one with the same Guid).</summary>
        public static Guid AddImageToBlastList(Bitmap image, Guid blastGuid)
        {
            Base blasts = BlastList(true);
            Base blast = FindBlast(blastGuid);
            if (blast == null)
            {
                blast = new Base { Name = "Blast" };
                blast.Values["Guid"] = blastGuid.ToString();
                blast.Parent = blasts;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                blast.Values["Data"] = Convert.ToBase64String(stream.ToArray());
            }
            Changed(blasts);
            return blastGuid;
        }

        /// <summary>Removes the blast unless a command still shows it.</summary>
        public static bool TryRemoveBlastFromBlastList(Guid blastGuid)
        {
            Base blast = FindBlast(blastGuid);
            if (blast == null)
                return false;
            foreach (Command command in ProfileParts.Instance.CommandList)
                if (command.Icon == blastGuid)
                    return false;
            Base blasts = blast.Parent;
            blast.Parent = null;
            Changed(blasts);
            return true;
        }

        public static void AssignBlastToCommand(Guid commandGuid, Guid blastGuid)
        {
            Command command = FindCommand(commandGuid);
            if (command == null)
                return;
            command.Icon = blastGuid;
            Changed(command);
        }

        public static void AssignImageToCommand(Command command, Bitmap image)
        {
            command.Icon = AddImageToBlastList(image);
            Changed(command);
        }

        public static void RemoveBlastFromCommand(Command command)
        {
            command.Icon = Guid.Empty;
            Changed(command);
        }

        /// <summary>The blast's image, or null when there is no such blast.</summary>
        public static Bitmap GetBitmapFromBlast(Guid blastGuid)
        {
            Base blast = FindBlast(blastGuid);
            string data;
            if (blast == null || !blast.Values.TryGetValue("Data", out data))
                return null;
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(data)))
            using (Bitmap bitmap = new Bitmap(stream))
                return new Bitmap(bitmap);
        }

        public static Bitmap GetBitmapAssociatedWithCommand(Guid commandGuid)
        {
            Command command = FindCommand(commandGuid);
            return command == null ? null : GetBitmapFromBlast(command.Icon);
        }

        private static Base BlastList(bool add)
        {
            Base profile = ProfileDoc.Instance.Profile.CurrentProfile;
            if (profile == null)
                return null;
            for (int i = 0; i < profile.NChildren; i++)
                if (profile.GetChild(i).Name == "BlastList")
                    return profile.GetChild(i);
            if (!add)
                return null;
            Base blasts = new Base { Name = "BlastList" };
            blasts.Parent = profile;
            return blasts;
        }

        private static Base FindBlast(Guid blastGuid)
        {
            Base blasts = BlastList(false);
            if (blasts == null || blastGuid == Guid.Empty)
                return null;
            for (int i = 0; i < blasts.NChildren; i++)
            {
                string guid;
                if (blasts.GetChild(i).Values.TryGetValue("Guid", out guid) && guid == blastGuid.ToString())
                    return blasts.GetChild(i);
            }
            return null;
        }

        private static bool IsAssigned(Base node, string commandGuid)
        {
            if (node == null)
                return false;
            string guid;
            if (node is ControlProgrammable && node.Values.TryGetValue("Command", out guid) && string.Equals(guid, commandGuid, StringComparison.OrdinalIgnoreCase))
                return true;
            for (int i = 0; i < node.NChildren; i++)
                if (IsAssigned(node.GetChild(i), commandGuid))
                    return true;
            return false;
        }

        private static void Changed(Base node)
        {
            ProfileDoc.Instance.Profile.IsDirty = true;
            EventsInstance.Events.ControlDataChange.Broadcast(new ControlDataChangeArgs(node));
        }
    }
}
