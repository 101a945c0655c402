/*
 * Chat message holding plain text, mapped to SystemMessageView for display.
 */
using Assets.Scripts.Gui.Dialog;
using Garsatia.Gui;
using Guilds.Models.Messages;

namespace Guilds
{
    [TypeMap(typeof(SystemMessageView))]
    public class SystemMessage : Message
    {
        public string Text;
    }
}
