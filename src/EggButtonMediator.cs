using System;
using UnityEngine;

/// <summary>
/// One egg in the nursery screen: the egg's icon, the time left until it hatches and a mark when
/// it is ready. A click reports the button; the screen hatches or speeds up the egg.
/// </summary>
public class EggButtonMediator : MonoBehaviour
{
	[SerializeField]
	private GameObject mBackground;

	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mTimerLabel;

	[SerializeField]
	private GameObject mCompletedMark;

	[SerializeField]
	private UIButton mButton;

	public event Action<EggButtonMediator> OnClick;

	public DragonObjectModel Dragon { get; private set; }

	public GameObject Background
	{
		get { return mBackground; }
	}

	/// <summary>The egg has hatched and waits to be opened.</summary>
	public bool Completed
	{
		get { return Dragon != null && Dragon.StateId == DragonObjectModel.DRAGON_EGG_COMPLETE_STATE; }
	}

	private void Awake()
	{
		if (mButton != null)
		{
			EventDelegate.Add(mButton.onClick, OnButtonClick);
		}
	}

	public void Init(DragonObjectModel dragon)
	{
		Dragon = dragon;
		mIcon.LoadTexture(dragon.Definition.IconEggId, false);
		UpdateState();
	}

	private void Update()
	{
		if (Dragon != null)
		{
			UpdateState();
		}
	}

	private void UpdateState()
	{
		bool completed = Completed;
		Disabler.SetActive(mCompletedMark, completed);
		Disabler.SetActive(mTimerLabel, !completed);
		if (!completed && mTimerLabel != null)
		{
			double left = Math.Max(0, Dragon.StateExpiresDate - TimeProvider.Instance.GetTime());
			mTimerLabel.text = ToolHelper.StringifyTime(left, ToolHelper.SHORT_TIME_SCHEMA, 2);
		}
	}

	private void OnButtonClick()
	{
		if (Dragon != null && OnClick != null)
		{
			OnClick(this);
		}
	}
}
