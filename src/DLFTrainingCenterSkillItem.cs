/*
 * Extends the skill item mediator with training-center widgets: an info button, unlock panels for
 * level, merge-dragon and plain-cost requirements, a level badge, element icons and a glow. Most
 * setters check their optional references for null first. The unlock setters use their panels and
 * labels directly, so any prefab that calls them must assign those widgets. The unlock setters
 * store the cost and slot id, and in the level case the unlock level, in public properties. Hints
 * bound to the level badge and the unlock-level label are unbound in OnDestroy.
 */
using UnityEngine;

public class DLFTrainingCenterSkillItem : DLFSkillItemMediator
{
	[SerializeField] private UIButton mInfoButton;
	[SerializeField] private GameObject mVacantInfoPanel;
	
	[SerializeField] private UILabel mLockedLabelInfo;
	
	[SerializeField] private UILabel mUnlockedLabelLevel;
	[SerializeField] private GameObject mUnlockPanelLevel;

	[SerializeField] private UILabel mUnlockedLabelCostMergeDragon;
	[SerializeField] private GameObject mUnlockPanelMergeDragon;

	[SerializeField] private UILabel mUnlockedCost;
	[SerializeField] private GameObject mUnlockPanel;

	[SerializeField] private UILabel mUnlockedWithLevelCost;
	
	[SerializeField] private GameObject mSkillInfoPanel;
	
	[SerializeField] private UISprite mSpriteBack;
	[SerializeField] private GameObject mSkillLevelGameObject;
	[SerializeField] private UILabel mSkillLevelLabel;
	[SerializeField] private CarouselElementList mSkillElementPanel;
	[SerializeField] private GameObject mGlow;

	public void UpdateSkillTexture(string _texName, int _skillElement)
	{
		// The loader is shown and the icon and texture are hidden; the texture is requested with
		// OnLoadedSkillTexture as its callback.
		NGUITools.SetActive(SkillIconLoader.gameObject, true);
		NGUITools.SetActive(SkillIcon.gameObject, false);
		NGUITools.SetActive(SkillTexture.gameObject, false);

		if(mSkillElementPanel != null)
		{
			mSkillElementPanel.SetElements(_skillElement, ElementIconType.MarketIcon);
		}
		
		ResourceStorage.Instance.Get<Texture2D>(_texName, this, OnLoadedSkillTexture);
	}
	
	public void SetSkillElementPanelActive(bool _active)
	{
		if(mSkillElementPanel != null)
		{
			mSkillElementPanel.gameObject.SetActive(_active);
		}
	}
	
	public void SetLocked(int _levelRequired)
	{
		if (mLockedLabelInfo != null)
		{
			mLockedLabelInfo.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Set only by SetUnlockInfoRequireLevel; the other unlock setters leave any earlier value in
	/// place.
	/// </summary>
	public int UnlockLevel { get; private set; }
	public int UnlockCost { get; private set; }
	public int LockedSlotId { get; private set; }

	public void SetUnlockInfoRequireLevel(int _cost, int _lockedSlotId, int _unlockLevel)
	{
		mUnlockPanelLevel.SetActive(true);
		mUnlockedLabelLevel.text = _unlockLevel.ToString();
		HintManager.Instance.BindHint(mUnlockedLabelLevel, Locale.Instance.GetString("access_level_hint", _unlockLevel));
		UnlockCost = _cost;
		LockedSlotId = _lockedSlotId;
		UnlockLevel = _unlockLevel;

		if (mUnlockedWithLevelCost != null)
		{
			mUnlockedWithLevelCost.text = _cost.ToString();
		}
	}

	public void SetUnlockInfoRequireMergeDragon(int _cost, int _lockedSlotId)
	{
		mUnlockPanelMergeDragon.SetActive(true);
		mUnlockedLabelCostMergeDragon.text = _cost.ToString();
		UnlockCost = _cost;
		LockedSlotId = _lockedSlotId;
		// The merge hint is bound to the item itself, not to a label.
		HintManager.Instance.BindHint(this, Locale.Instance.GetString("access_merge_hint"));
	}

	public void SetUnlockInfoCost(int _cost, int _lockedSlotId)
	{
		mUnlockPanel.SetActive(true);
		mUnlockedCost.text = _cost.ToString();
		UnlockCost = _cost;
		LockedSlotId = _lockedSlotId;
	}

	public void SetSkillLevel(int _skillLevel)
	{
		if (mSkillLevelLabel != null && mSkillLevelGameObject != null)
		{
			mSkillLevelGameObject.SetActive(true);
			mSkillLevelLabel.text = _skillLevel.ToString();
			HintManager.Instance.BindHint(mSkillLevelGameObject.GetComponent<UISprite>(), Locale.Instance.GetString("level_label", _skillLevel));
		}
	}

	public void DisableSkillLevel()
	{
		if (mSkillLevelGameObject != null)
		{
			mSkillLevelGameObject.SetActive(false);
		}
	}
	
	public void DisableButton()
	{
		var button = GetComponent<UIButton>();
		if (button != null)
		{
			// Copying the default colour into the disabled colour makes the disabled button look
			// the same as an enabled one.
			button.disabledColor = button.defaultColor;
			button.isEnabled = false;
		}
	}

	public void SetButtonForBackground()
	{
		var button = GetComponent<UIButton>();
		if (button != null && mSpriteBack != null)
		{
			// tweenTarget picks the object that receives the button's colour tween, here the
			// background sprite; SetButtonForTexture picks the skill texture instead.
			button.tweenTarget = mSpriteBack.gameObject;
		}
	}

	public void SetButtonForTexture()
	{
		var button = GetComponent<UIButton>();
		if (button != null && SkillTexture != null)
		{
			button.tweenTarget = SkillTexture.gameObject;
		}
	}

	public void SetVacantInfoPanel(bool _statusActive)
	{
		if (mVacantInfoPanel != null)
		{
			mVacantInfoPanel.gameObject.SetActive(_statusActive);
		}
	}

	public void SetInfoButtonActive(bool _statusActive)
	{
		if (InfoButton != null)
		{
			InfoButton.gameObject.SetActive(_statusActive);
		}
	}

	public UIButton InfoButton
	{
		get
		{
			return mInfoButton;
		}
	}

	public void EnableInfoButtonCollider(bool _active)
	{
		if(InfoButton != null)
		{
			// Only the UIButton component is toggled and the info button's object stays active,
			// unlike SetInfoButtonActive, which hides the whole object.
			InfoButton.enabled = _active;
		}
	}

	protected override void OnDestroy()
	{
		// Base cleanup runs first, then the hints bound by SetSkillLevel and
		// SetUnlockInfoRequireLevel are unbound.
		base.OnDestroy();

		if (mSkillLevelGameObject != null)
		{
			HintManager.Instance.UnbindHint(mSkillLevelGameObject.GetComponent<UISprite>());
		}

		HintManager.Instance.UnbindHint(mUnlockedLabelLevel);
	}

	public void SetGlowActive(bool _active)
	{
		if (mGlow != null)
		{
			mGlow.SetActive(_active);
		}
	}

	/// <summary>
	/// A separate settable slot id, independent of the LockedSlotId that the unlock setters store.
	/// </summary>
	public int SlotId { get; set; }
}
