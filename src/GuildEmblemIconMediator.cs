/*
 * Displays a guild emblem as three stacked layers: background, shield and symbol. Each layer loads
 * its icon texture and is tinted with its own color, and the emblem arrives from the view model
 * through the Emblem binding.
 */
using System.Linq;
using UnityEngine;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(GuildEmblemIconMediator), "DialogGuilds")]
public class GuildEmblemIconMediator : ViewBaseForViewModel<GuildEmblemIconViewModel> {

	[SerializeField] private TextureLoaderMediator _backgroundTextureMediator;
	[SerializeField] private TextureLoaderMediator _shieldTextureMediator;
	[SerializeField] private TextureLoaderMediator _symbolTextureMediator;

	private Guilds.Models.Emblem _emblem;

	protected override void PrepareBindings() {
				this.Bind<Guilds.Models.Emblem>(()=> Emblem , vm => vm.Emblem );
	}

		public Guilds.Models.Emblem Emblem
	{
		get { return _emblem; }
		set
		{
			// The setter dereferences every layer, so a null emblem or layer throws. The field is
			// assigned before any texture loads.
			_emblem = value;
			_backgroundTextureMediator.LoadTexture(value.Background.Icon);
			_backgroundTextureMediator.mIcon.color = value.Background.Color;
			_shieldTextureMediator.LoadTexture(value.Shield.Icon);
			_shieldTextureMediator.mIcon.color = value.Shield.Color;
			_symbolTextureMediator.LoadTexture(value.Symbol.Icon);
			_symbolTextureMediator.mIcon.color = value.Symbol.Color;
		}
	}


	public override ViewType ViewType {
		get {
			return	ViewType.ChildComponent;
		}
	}

}
