using Garsatia.Gui;
using Garsatia.Core.Config;

/// <summary>
/// The web frame's inbox dialog, opened when the page reports a click on a received free gift.
/// </summary>
[PlatformSpecificView(RunPlatform.Web, typeof(WebDialogInboxMediator), "WebDialogInbox")]
public class WebDialogInboxMediator : GuiMediatorBase
{
}
