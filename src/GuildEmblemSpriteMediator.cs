/*
 * Draws a guild emblem as three stacked sprites (background, shield and symbol), each driven by
 * its own sprite setter. PrepareBindings pairs six view properties with the matching view-model
 * properties, so the view-model's change notifications push a sprite name or a tint into the
 * layers. The setters here only write to the widgets; any conversion is left to the view-model.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;

using Guilds.Models;

using JetBrains.Annotations;

using UnityEngine;

/// <summary>
/// Displays the <see cref="Emblem"/> with its subparts (Background, Shield, Symbol) based on Sprites on top of each other.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(GuildEmblemSpriteMediator), "GuildEmblemSprite")]
public class GuildEmblemSpriteMediator : ViewBaseForViewModel<GuildEmblemSpriteViewModel>
{
	#region Serialize data

	/// <summary>
	/// Bottom layer; the UIWidget on the same GameObject supplies the tint that BackgroundColor
	/// reads and writes.
	/// </summary>
	[SerializeField]
	private UGUISpriteSetter _backgroundSpriteSetter;

	[SerializeField]
	private UGUISpriteSetter _shieldSpriteSetter;

	[SerializeField]
	private UGUISpriteSetter _symbolSpriteSetter;

	#endregion

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	protected override void PrepareBindings()
	{
		// Each sprite name is bound before its color, and the layers are bound in the order
		// background, shield, symbol.
		Bind(() => BackgroundSpriteName, vm => vm.BackgroundSpriteName);
		Bind(() => BackgroundColor, vm => vm.BackgroundColor);
		Bind(() => ShieldSpriteName, vm => vm.ShieldSpriteName);
		Bind(() => ShieldColor, vm => vm.ShieldColor);
		Bind(() => SymbolSpriteName, vm => vm.SymbolSpriteName);
		Bind(() => SymbolColor, vm => vm.SymbolColor);
	}

	#region Binders (UI setters, ViewModel should be responsible for the conversions to "binder-ready-state"

	public Color BackgroundColor
	{
		get
		{
			// The UIWidget is looked up with GetComponent on every access, so a setter object
			// without a UIWidget makes both the getter and the setter fail.
			return _backgroundSpriteSetter.GetComponent<UIWidget>().color;
		}

		set
		{
			_backgroundSpriteSetter.GetComponent<UIWidget>().color = value;
		}
	}

	public Color ShieldColor
	{
		get
		{
			return _shieldSpriteSetter.GetComponent<UIWidget>().color;
		}

		set
		{
			_shieldSpriteSetter.GetComponent<UIWidget>().color = value;
		}
	}
	public Color SymbolColor
	{
		get
		{
			return _symbolSpriteSetter.GetComponent<UIWidget>().color;
		}

		set
		{
			_symbolSpriteSetter.GetComponent<UIWidget>().color = value;
		}
	}

	public string BackgroundSpriteName
	{
		get
		{
			return _backgroundSpriteSetter.Spritename;
		}

		set
		{
			// A null name is ignored and the previous sprite stays. The view-model returns null
			// while it has no emblem, so the layer keeps its last image instead of being cleared.
			if (value != null)
			{
				_backgroundSpriteSetter.Spritename = value;
			}
		}
	}

	public string ShieldSpriteName
	{
		get
		{
			return _shieldSpriteSetter.Spritename;
		}

		set
		{
			if (value != null)
			{
				_shieldSpriteSetter.Spritename = value;
			}
		}
	}

	public string SymbolSpriteName
	{
		get
		{
			return _symbolSpriteSetter.Spritename;
		}

		set
		{
			if (value != null)
			{
				_symbolSpriteSetter.Spritename = value;
			}
		}
    }

    #endregion
}
