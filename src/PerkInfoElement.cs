using System;
using UnityEngine;

/// <summary>
/// One perk or token bonus line in the perk dialogs: icon, description with the bonus value and,
/// when the dragon may pick it, a select button.
/// </summary>
public class PerkInfoElement : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mDescriptionLabel;

	[SerializeField]
	private UILabel mInfoLabel;

	[SerializeField]
	private UILabel mValueLabel;

	/// <summary>Named as in the prefab: the tutorial looks it up by this name.</summary>
	[SerializeField]
	private UIButton SelectBtn;

	public event Action<PerkInfoElement> OnSelect;

	public string PerkType { get; private set; }

	public PerkViewInfo Info { get; private set; }

	private void Awake()
	{
		if (SelectBtn != null)
		{
			EventDelegate.Add(SelectBtn.onClick, OnSelectClick);
		}
	}

	public void Init(PerkViewInfo info, bool selectable = false)
	{
		Info = info;
		PerkType = info.PerkType;
		if (!string.IsNullOrEmpty(info.IconId))
		{
			mIcon.LoadTexture(info.IconId, false);
		}
		mDescriptionLabel.text = Locale.Instance.GetString(info.Description, info.Value);
		if (mInfoLabel != null)
		{
			mInfoLabel.text = string.IsNullOrEmpty(info.Info) ? string.Empty : Locale.Instance.GetString(info.Info, info.Value);
		}
		if (mValueLabel != null)
		{
			mValueLabel.text = info.Value.ToString();
		}
		Disabler.SetActive(SelectBtn, selectable);
	}

	private void OnSelectClick()
	{
		if (OnSelect != null)
		{
			OnSelect(this);
		}
	}
}
