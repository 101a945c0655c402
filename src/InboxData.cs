/*
 * Holds one inbox row. Its state, group, text and optional sender are fixed when it is built,
 * while the gift and wish fields stay settable later.
 */
using Guilds.Models;

public class InboxData
{
    public InboxData(InboxDataState state, InboxGroup group, string text, UserInfo sender = null)
    {
        State = state;
        Sender = sender;
        Group = group;
        Text = text;
    }

    public InboxDataState State { get; private set; }
    public InboxGroup Group { get; private set; }
    public UserInfo Sender  { get; private set; }
    public UnusedGiftInfo Gift { get; set; }
    public string Text { get; set; }
    public string WishGiftId { get; set; }
    public bool WishedGiftSent { get; set; }
}
