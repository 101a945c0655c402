/*
 * Shows a dialog for changing a guild member's role, with four role buttons whose count labels and
 * enabled states are pushed in from the view model through the bindings. Clicking a role button
 * opens a yes/no dialog, stores the chosen role on the view model and waits for that dialog's
 * confirm event. Only the confirm handler commits the change through ConfirmRole, then closes this
 * dialog. The close button and the back button just close the dialog, and the help button opens a
 * separate info dialog.
 */
using Garsatia.Gui;
using Guilds.Models;
using UnityEngine;
using Garsatia.Core.Config;
using System.Linq.Expressions;



[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(DialogGuildRoleMediator), "DialogGuildRole")]
public class DialogGuildRoleMediator : ViewBaseForViewModel<DialogGuildRoleViewModel>, IBackButtonHandler
{
    [SerializeField]
    private UILabel _roleHeadCountsLabel;

    [SerializeField]
    private UILabel _roleElderCountsLabel;

    [SerializeField]
    private UILabel _roleMentorCountsLabel;

    [SerializeField]
    private UILabel _roleMemberCountsLabel;

    [SerializeField]
    private UIButton _headButton;

    [SerializeField]
    private UIButton _elderButton;

    [SerializeField]
    private UIButton _mentorButton;

    [SerializeField]
    private UIButton _memberButton;

    [SerializeField]
    private UIButton _closeButton;

    [SerializeField]
    private UIButton _helpButton;

    public void Awake()
    {
        // Each handler is wired once here; the four role buttons all end in ChangeRole with a
        // fixed GuildRole, so adding a role means adding a button field, a mapping and a click
        // method.
        Events.Map(_headButton.onClick, HeadClick);
        Events.Map(_elderButton.onClick, ElderClick);
        Events.Map(_mentorButton.onClick, MentorClick);
        Events.Map(_memberButton.onClick, MemberClick);
        Events.Map(_closeButton.onClick, CloseClick);
        Events.Map(_helpButton.onClick, HelpClick);
    }

    /// <summary>
    /// Each pair ties a view property below to a view-model property of the same name; the setters
    /// write label text or toggle buttons, so the view model decides the counts and which roles may
    /// be chosen.
    /// </summary>
    protected override void PrepareBindings()
    {
        Bind(() => RoleHeadCountsLabel, vm => vm.RoleHeadCountsLabel);
        Bind(() => RoleElderCountsLabel, vm => vm.RoleElderCountsLabel);
        Bind(() => RoleMentorCountsLabel, vm => vm.RoleMentorCountsLabel);
        Bind(() => RoleMemberCountsLabel, vm => vm.RoleMemberCountsLabel);

        Bind(() => HeadEnabled, vm => vm.HeadEnabled);
        Bind(() => ElderEnabled, vm => vm.ElderEnabled);
        Bind(() => MentorEnabled, vm => vm.MentorEnabled);
        Bind(() => MemberEnabled, vm => vm.MemberEnabled);
    }

    /// <summary>
    /// The confirmation text comes from the view model for the given role, while the title and
    /// button captions are locale or literal keys.
    /// </summary>
    private void ChangeRole(GuildRole guildMember)
    {
        DialogYesNoMediator dlg = Use<IGuiManager>().CreateView<DialogYesNoMediator>();
        dlg.InitYesNo(Use<ILocale>().GetString("change_role_confirm"), ViewModel.ConfirmText(guildMember), "yes", "no");

        // The role is stored before the handler is attached, so ConfirmRole acts on the last
        // button pressed even if several confirmation dialogs were opened.
        ViewModel.SelectedRole = guildMember;
        dlg.OnConfirm += DlgOnOnConfirm;
    }

    /// <summary>
    /// Reads the button's own enabled flag, while the setter goes through NGUIHelper.ButtonEnable
    /// so the button's look follows the state; the other three enabled properties work the same
    /// way.
    /// </summary>
    public bool HeadEnabled
    {
        get { return _headButton.isEnabled; }
        set
        {
            NGUIHelper.ButtonEnable(_headButton, value);
        }
    }
    public bool ElderEnabled
    {
        get { return _elderButton.isEnabled; }
        set
        {
            NGUIHelper.ButtonEnable(_elderButton, value);
        }
    }
    public bool MentorEnabled
    {
        get { return _mentorButton.isEnabled; }
        set
        {
            NGUIHelper.ButtonEnable(_mentorButton, value);
        }
    }
    public bool MemberEnabled
    {
        get { return _memberButton.isEnabled; }
        set
        {
            NGUIHelper.ButtonEnable(_memberButton, value);
        }
    }
    /// <summary>
    /// The flag passed by the yes/no dialog is not read here; once the event fires, the stored role
    /// is committed and this dialog closes.
    /// </summary>
    private void DlgOnOnConfirm(bool b)
    {
        ViewModel.ConfirmRole();
        Close();
    }

    private void MentorClick()
    {
        ChangeRole(GuildRole.Mentor);
    }
    private void ElderClick()
    {
        ChangeRole(GuildRole.Elder);
    }
    private void HeadClick()
    {
        ChangeRole(GuildRole.Head);
    }
    private void MemberClick()
    {
        ChangeRole(GuildRole.GuildMember);
    }
    private void CloseClick()
    {
        Close();
    }
    private void HelpClick()
    {
        DialogHelperInfoMediator dlg = Use<IGuiManager>().CreateView<DialogHelperInfoMediator>();
        // The first key is the help text and the second is its title, as the argument order of
        // Init here shows.
        dlg.Init("helper_guild_change_role_discription", "helper_guild_change_role_title");
    }
    /// <summary>
    /// Wraps the label text so the binding can push the head count string; the elder, mentor and
    /// member properties below do the same for their labels.
    /// </summary>
    public string RoleHeadCountsLabel
    {
        get
        {
            return _roleHeadCountsLabel.text;
        }
        set
        {
            _roleHeadCountsLabel.text = value;
        }
    }

    public string RoleElderCountsLabel
    {
        get
        {
            return _roleElderCountsLabel.text;
        }
        set
        {
            _roleElderCountsLabel.text = value;
        }
    }

    public string RoleMentorCountsLabel
    {
        get
        {
            return _roleMentorCountsLabel.text;
        }
        set
        {
            _roleMentorCountsLabel.text = value;
        }
    }

    public string RoleMemberCountsLabel
    {
        get
        {
            return _roleMemberCountsLabel.text;
        }
        set
        {
            _roleMemberCountsLabel.text = value;
        }
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }


    #region IBackButtonHandler Implementation

    /// <summary>
    /// The back button acts the same as the close button and commits nothing.
    /// </summary>
    public void OnBackButton()
    {
        Close();
    }

    #endregion
}
