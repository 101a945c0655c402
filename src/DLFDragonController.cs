using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a battle dragon's prefab: plays its attack and hit clips, puts on its armour, gives the
/// effect spawn points and shows the hit points it loses or regains.
/// </summary>
public class DLFDragonController : MonoBehaviour
{
	public static string AnimationNameAttack = "Attack";
	public static string AnimationNameDamageTaken = "DamageTaken";

	[SerializeField]
	private Transform mHeadFXPoint;
	[SerializeField]
	private Transform mCenterFXPoint;
	[SerializeField]
	private Transform mBottomFXPoint;
	[SerializeField]
	private TextMesh mChangesText;
	[SerializeField]
	private GameObject mBlockEffect;

	protected Animation mAnimator;

	public Camera TargetCamera { get; private set; }

	public void Init(Camera _targetCamera)
	{
		TargetCamera = _targetCamera;
		mAnimator = GetComponentInChildren<Animation>();
		if (mBlockEffect != null)
			mBlockEffect.SetActive(false);
	}

	public void SetArmor(string _setUrl)
	{
		WearDragonHelper.UpdateArmor(gameObject, _setUrl);
	}

	/// <summary>
	/// The spawn point for effects; a point the prefab lacks falls back to the dragon itself.
	/// </summary>
	public Transform GetFXPoint(DLFSkillDefiition.SpawnPointNames _point)
	{
		Transform point = null;
		switch (_point)
		{
			case DLFSkillDefiition.SpawnPointNames.Head:
				point = mHeadFXPoint;
				break;
			case DLFSkillDefiition.SpawnPointNames.Center:
				point = mCenterFXPoint;
				break;
			case DLFSkillDefiition.SpawnPointNames.Bottom:
				point = mBottomFXPoint;
				break;
		}
		return point != null ? point : transform;
	}

	public virtual void PlayAnimation(string _name)
	{
		if (mAnimator == null)
		{
			DebugLogs.D.LogError("Common", "DLFDragonController.PlayAnimation no animation on " + name);
			return;
		}
		mAnimator.Play(_name);
	}

	public void ShowDamageBlock()
	{
		if (mBlockEffect != null)
		{
			mBlockEffect.SetActive(false);
			mBlockEffect.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the hit point change of a strike, e.g. "-25" or "-40!" for a critical one.
	/// </summary>
	public void ShowChanges(List<DLFSkillDefiition.DLFChangedState> _changes)
	{
		if (_changes == null)
			return;
		foreach (var change in _changes)
		{
			if (change.param_name != DLFSkillDefiition.ChangedState.HP)
				continue;
			int delta = change.new_value - change.old_value;
			ShowText((delta > 0 ? "+" : string.Empty) + delta + (change.critical ? "!" : string.Empty));
		}
	}

	public void ShowAmuletHeal(string _dragonName, int _healedHp)
	{
		ShowText("+" + _healedHp);
	}

	private void ShowText(string _text)
	{
		if (mChangesText == null)
			return;
		mChangesText.gameObject.SetActive(true);
		mChangesText.text = _text;
	}
}
