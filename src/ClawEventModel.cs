/*
 * Models a claw hidden event read from a property hash, deriving locale and texture keys from its
 * kind and a time window from its pick date plus the definition's claw duration. IsActive tells
 * whether the claw can be used at a given time.
 */
using Assets.Scripts.GameData.Definitions;
using UnityEngine;
using Tools;

public class ClawEventModel : HiddenEventModel<ClawEventDefinition>, ITimeRanged
{
	public ClawEventModel(AJSValue propertyValue, ClawEventDefinition definition):base(propertyValue, definition)
	{
		TryParse(propertyValue);
	}

	public string IdKind { get; private set; }
	public bool IsUsed { get; internal set; }
	public string LocaleKey { get; internal set; }
	public string TradeDialogTexture { get; internal set; }
	public string ShopTextureId { get; internal set; }
	public double PickDate { get; internal set; }
	public double StartDate { get { return PickDate; } }
	/// <summary>
	/// E.g. pick date 1000 and duration 500 give 1500, so the window covers times from 1000 up to
	/// but not including 1500.
	/// </summary>
	public double ExpiresDate { get { return PickDate + Definition.ClawDuration; } }

	public void TryParse(AJSValue propertyValue)
	{
		if(propertyValue.HasProperty("claw_kind"))
			IdKind = propertyValue["claw_kind"].AsString;
		if (propertyValue.HasProperty("claw_pick_date"))
			PickDate = propertyValue["claw_pick_date"].AsNumber;
		if (propertyValue.HasProperty("claw_used"))
			IsUsed = propertyValue["claw_used"].AsBool;
		// Keys are rebuilt on every parse even without claw_kind, using the kind from an earlier
		// parse or null.
		LocaleKey = "golden_claw_type_" + IdKind;
		TradeDialogTexture = "icon_claw_trade_" + IdKind;
		ShopTextureId = "icon_dragon_claw_shop_" + IdKind;
	}

	public bool IsActive(double timeNow)
	{
		// Besides the window, the claw must be unused and the player's level at least the
		// definition's minimum.
		if(!IsUsed && StartDate <= timeNow && ExpiresDate > timeNow && Definition.MinLevel <= Locator.Player.Level)
			return true;
		return false;
	}
}
