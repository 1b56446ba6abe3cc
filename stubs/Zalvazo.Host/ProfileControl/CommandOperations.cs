// Stand-in for the host's profile control library (Zalvazo.ProfileControl), written from this project's callers.
using SaiNode;
using SaiNode.Schema.SD;

namespace Zalvazo.ProfileControl
{
    public static class CommandOperations
    {
        /// <summary>True when the command does nothing on repeat and release (a null command too).</summary>
        public static bool IsSimpleCommand(CommandAction command)
        {
            if (command == null)
                return true;
            for (int i = 0; i < command.NChildren; i++)
            {
                ActionBlock block = command.GetChild(i) as ActionBlock;
                if (block != null && block.BlockType != ActionBlock.EnumBlockType.Press && block.NChildren > 0)
                    return false;
            }
            return true;
        }

        /// <summary>True when any action of the command waits a time before it (Values["Time"] above 0).</summary>
        public static bool IsTimedCommand(CommandAction command)
        {
            if (command == null)
                return false;
            for (int i = 0; i < command.NChildren; i++)
            {
                Base block = command.GetChild(i);
                for (int j = 0; j < block.NChildren; j++)
                {
                    string time;
                    if (block.GetChild(j).Values.TryGetValue("Time", out time) && time != "0")
                        return true;
                }
            }
            return false;
        }
    }
}
