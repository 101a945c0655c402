/*
 * Shows the current guild's name in a child view with confirm and cancel buttons. The view model
 * binds to the data center's current guild and, when that guild changes, to its Name. It raises a
 * change for its own Name, so the mediator's label updates through the binding. Confirm asks the
 * parent edit view model to send the change and then returns the dialog to the Info content, while
 * cancel only returns to Info.
 */
using System;
using System.Linq;
using UnityEngine;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.Develop | Garsatia.Core.Config.RunPlatform.Android | Garsatia.Core.Config.RunPlatform.iOS | Garsatia.Core.Config.RunPlatform.Amazon | Garsatia.Core.Config.RunPlatform.Wp, typeof(GuildChangeMediator), "DialogGuilds")]
public class GuildChangeMediator : ViewBaseForViewModel<GuildChangeViewModel> {

	[SerializeField] private UIButton _changeButton;
	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UIButton _cancelButton;

	protected override void PrepareBindings() {
				this.Bind<String>(()=> Name , vm => vm.Name );
	}

		public String Name
	{
		get { return _nameLabel.text; }
		set { _nameLabel.text = value; }
	}


	public override ViewType ViewType {
		get {
			return	ViewType.ChildComponent;
		}
	}
	public override void OnCreate() {
		base.OnCreate ();
		Events.Map (_changeButton.onClick, ViewModel.ChangeGuild);
		Events.Map (_cancelButton.onClick, ViewModel.ToInfo);
	}
}

public class GuildChangeViewModel : ViewModelBase
{
    public GuildChangeViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        Binder.BindProperty<Guilds.Models.GuildModel, Guilds.Models.Guild>(this.Use<IDataCenter>().Guild,
            p => p.CurrentGuild, GuildChanged);
    }

    public string Name
    {
        get { return this.Use<IDataCenter>().Guild.CurrentGuild == null ? string.Empty : this.Use<IDataCenter>().Guild.CurrentGuild.Name; }
    }

    /// <summary>
    /// Rebinds to the new guild's Name so that renames refresh the label, and releases the old
    /// guild's bindings when the guild is cleared. Name is notified in every case, and it reads as
    /// an empty string when there is no guild.
    /// </summary>
    private void GuildChanged(Guilds.Models.Guild oldGuild, Guilds.Models.Guild newGuild)
    {
        if (newGuild != null)
        {
            Binder.BindProperty(newGuild, p => p.Name, (o,n) => PropertyChanged(()=>Name));
        }
        else if (oldGuild != null)
        {
            Binder.Release(oldGuild);
        }

        PropertyChanged(()=>Name);
    }

    public void ChangeGuild()
    {
        // First throws if no GuildEditViewModel is among the parents. The change is sent before
        // the content switches to Info.
        Parents.OfType<GuildEditViewModel>().First().ChangeGuild();
        ToInfo();
    }

    internal void ToInfo()
    {
        Parents.OfType<DialogGuildsViewModel>().First().ContentCases =
            DialogGuildsViewModel.EContentCases.Info;
    }
}
