/*
 * Shows an incoming guild invitation as a chat item: the inviter's panel, the inviting guild's
 * icon, a text and OK/Cancel buttons. InvitationRequestMessageViewModel fills all of these through
 * the bindings in PrepareBindings. Each property forwards to a child widget, so a bound value
 * lands directly on the label, user panel or guild icon. Pressing OK first checks the view model's
 * InGuild and GuildIsFull and shows a notice dialog in place of accepting. Cancel always rejects.
 */
namespace Guilds
{
    using Garsatia.Gui;
    using Guilds.Models.Messages.Incoming;
    using UnityEngine;
    using UnityEngine.UI;

    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(InvitationRequestMessageView), "InvitationRequestMessage")]
    [MediatorUguiAttribute]
    public class InvitationRequestMessageView : MessageBaseView<InvitationRequestMessageViewModel, InvitationRequestMessage>
    {
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private GuildChat.uGUI.UserPanelView userPanel;

		[SerializeField]
		private GuildChat.GuildIconView _guildIconView;

		[SerializeField]
		private Button btnOk;

		[SerializeField]
		private Button btnCancel;

		public Guilds.Models.UserId UserId
		{
			get
			{
				return this.userPanel.ViewModel.UserId;
			}
			set
			{
				this.userPanel.ViewModel.UserId = value;
			}
		}

		public Guilds.Models.IGuildInfo GuildInfo
		{
			get
			{
				return this._guildIconView.ViewModel.Guild;
			}
			set
			{
				this._guildIconView.ViewModel.Guild = value;
			}
		}

		public string MessageText
		{
			get
			{
				return this.messageLabel.text;
			}
			set
			{
				this.messageLabel.text = value;
			}
		}

		/// <summary>
		/// Disables both buttons together. The getter reads only the OK button and relies on the
		/// setter keeping the two in step.
		/// </summary>
		public bool BlockButtons
		{
			get
			{
				return !this.btnOk.interactable;
			}
			set
			{
				this.btnOk.interactable = !value;
				this.btnCancel.interactable = !value;
			}
		}

		public override void OnCreate()
		{
			base.OnCreate ();
			this.btnOk.onClick.AddListener (this.OnClickOk);
			this.btnCancel.onClick.AddListener (this.OnClickCancel);
		}

		protected override void PrepareBindings()
		{
			base.PrepareBindings ();
			this.Bind(() => this.UserId , vm => vm.InviterId);
            this.Bind(() => this.GuildInfo, vm => vm.GuildInfo);
			this.Bind(() => this.MessageText, vm => vm.MessageText);
			this.Bind(() => this.BlockButtons, vm => vm.BlockButtons);
		}

		/// <summary>
		/// Order matters here. Membership is checked before fullness, so a player already in a
		/// guild gets the leave-first notice even when the target guild is also full. The
		/// acceptance is sent only when neither check holds.
		/// </summary>
		public void OnClickOk()
		{					
			if (this.ViewModel.InGuild)
			{
				this.ShowAlreadyInguildDialog ();
			}
			else if(this.ViewModel.GuildIsFull)
			{
				this.ShowGuildIsFullDialog ();
			}
			else
			{
				this.ViewModel.Accept ();	
			}
		}

		public void OnClickCancel()
		{
			this.ViewModel.Reject ();
		}

		private void ShowAlreadyInguildDialog()
		{
			// Both notices use the yes/no mediator set up as a single-button dialog under the join
			// title. Only the body string differs between them.
			var dialog = this.Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront, null);
			dialog.InitOK(Locale.Instance.GetString("join_guild_title"), Locale.Instance.GetString("leave_your_guild_first_text"), "close", false);
		}

		private void ShowGuildIsFullDialog()
		{
			var dialog = this.Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront, null);
			dialog.InitOK(Locale.Instance.GetString("join_guild_title"), Locale.Instance.GetString("guild_is_full_text"), "close", false);
		}
    }
}
