using System;
using UnityEngine;

/// <summary>
/// One stored reward in the deferred rewards dialog: the object's icon and name (for a buffed
/// dragon also its rank and level) and a button to place or take it.
/// </summary>
public class DeferredRewardItemMediator : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mNameLabel;

	[SerializeField]
	private DragonRankLabel mRankLabel;

	[SerializeField]
	private UILabel mLevelLabel;

	[SerializeField]
	private UIButton mButton;

	private ObjectDefinition mDefinition;

	public event Action<ObjectDefinition> OnButtonClick;

	public DeferredItem Item { get; private set; }

	private void Awake()
	{
		EventDelegate.Add(mButton.onClick, OnButton);
	}

	/// <summary>
	/// dragonTypeId is the type of a buffed dragon, whose item holds the dragon's id; empty for
	/// other items.
	/// </summary>
	public void Init(IDataCenter dataCenter, DeferredItem item, string dragonTypeId)
	{
		Item = item;
		mDefinition = dataCenter.Definitions.GetDefinition<ObjectDefinition>(string.IsNullOrEmpty(dragonTypeId) ? item.TypeId : dragonTypeId);
		mNameLabel.text = mDefinition.Name;
		mIcon.LoadTexture(mDefinition.IconId, false);
		Disabler.SetActive(mRankLabel, false);
		Disabler.SetActive(mLevelLabel, false);
	}

	public void SetRankAndLevel(int rank, int level)
	{
		Disabler.SetActive(mRankLabel, true);
		Disabler.SetActive(mLevelLabel, true);
		if (mRankLabel != null)
		{
			mRankLabel.Setup(rank);
		}
		if (mLevelLabel != null)
		{
			mLevelLabel.text = level.ToString();
		}
	}

	private void OnButton()
	{
		if (mDefinition != null && OnButtonClick != null)
		{
			OnButtonClick(mDefinition);
		}
	}
}
