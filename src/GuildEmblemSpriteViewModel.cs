/*
 * Turns an Emblem into six flat values, a sprite name and a color for each of its background,
 * shield and symbol parts, for the sprite view to bind to. Setting Emblem stores it and, when it
 * is not null, subscribes to Icon and Color changes on each part so that later edits raise the
 * matching notification. It then raises all six at once so the view refreshes straight away. With
 * no emblem, the getters fall back to white and null.
 */
using Garsatia.Gui;

using Guilds.Models;
using Guilds.Parsing;

using JetBrains.Annotations;

using UnityEngine;

public class GuildEmblemSpriteViewModel : ViewModelBase
{
	#region Private fields

	/// <summary>
	/// Writing this field directly skips EmblemChanged, so no bindings are made and no
	/// notifications are raised; the Emblem property does both.
	/// </summary>
	public Emblem _emblem;

	#endregion

	#region ctor

	public GuildEmblemSpriteViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
	}

	#endregion

	#region Properties

	/// <summary>
	/// Sets a emblem of a Guild.
	/// </summary>
	public Emblem Emblem
	{
		get
		{
			return _emblem;
		}
		set
		{
			_emblem = value;
			EmblemChanged(value);
		}
	}

	#endregion

	#region Methods

	private void EmblemChanged(Emblem emblem)
	{
		// On a null emblem no notification is raised, so the view keeps showing the previous
		// emblem until another one is set.
		if (emblem == null)
		{
			return;
		}

		// The callbacks ignore the old and new values and only raise the derived property, whose
		// getter reads the current emblem again.
		Binder.BindProperty(emblem.Background, a => a.Icon, (old, _new) => PropertyChanged(() => BackgroundSpriteName));
		Binder.BindProperty(emblem.Shield, a => a.Icon, (old, _new) => PropertyChanged(() => ShieldSpriteName));
		Binder.BindProperty(emblem.Symbol, a => a.Icon, (old, _new) => PropertyChanged(() => SymbolSpriteName));
		Binder.BindProperty(emblem.Background, a => a.Color, (old, _new) => PropertyChanged(() => BackgroundColor));
		Binder.BindProperty(emblem.Shield, a => a.Color, (old, _new) => PropertyChanged(() => ShieldColor));
		Binder.BindProperty(emblem.Symbol, a => a.Color, (old, _new) => PropertyChanged(() => SymbolColor));

		// These are raised unconditionally so the view takes the new emblem's values even though
		// none of its parts has changed yet.
		PropertyChanged(() => BackgroundSpriteName);
		PropertyChanged(() => ShieldSpriteName);
		PropertyChanged(() => SymbolSpriteName);
		PropertyChanged(() => BackgroundColor);
		PropertyChanged(() => ShieldColor);
		PropertyChanged(() => SymbolColor);
	}

	#endregion

	#region Binders (UI setters, ViewModel should be responsible for the conversions to "binder-ready-state"

	public Color BackgroundColor
	{
		get
		{
			// White is the neutral tint, so a missing emblem leaves the sprite's own colors
			// unchanged.
			return Emblem == null ? Color.white : Emblem.Background.Color;
		}
	}

	public Color ShieldColor
	{
		get
		{
			return Emblem == null ? Color.white : Emblem.Shield.Color;
		}
	}

	public Color SymbolColor
	{
		get
		{
			return Emblem == null ? Color.white : Emblem.Symbol.Color;
		}
	}

	public string BackgroundSpriteName
	{
		get
		{
			// The mediator's setter drops this null, keeping the sprite it already shows.
			return Emblem == null ? null : Emblem.Background.Icon;
		}
	}

	public string ShieldSpriteName
	{
		get
		{
			return Emblem == null ? null : Emblem.Shield.Icon;
		}
	}

	public string SymbolSpriteName
	{
		get
		{
			return Emblem == null ? null : Emblem.Symbol.Icon;
		}
	}

	#endregion
}
