/*
 * Shows a rank badge sprite picked from a serialized list of rank and sprite pairs, and binds a
 * hint to it. The sprite is hidden when no entry matches the rank. The dragon overload derives the
 * rank from the victory count and binds a hint with the rank and power bonus. Dispose unbinds the
 * hint only if an entry was matched.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DLFUtils;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class DragonRankLabel : MonoBehaviour, IDisposable
{
	[Serializable]
	public class DragonRankListElement
	{
		public int Rank;

		public string SpriteName;
	}

	[SerializeField]
	private List<DragonRankListElement> mElements = new List<DragonRankListElement>();

	private UISprite mRankSprite;

	public DragonRankListElement mCurrentElement;

	private string mSpriteName;

	public void Setup(int _rank)
	{
		if (mRankSprite == null)
		{
			mRankSprite = GetComponent<UISprite>();
		}
		mCurrentElement = null;
		// The loop does not stop at the first match, so if Rank entries repeat, the last matching
		// one wins.
		foreach (DragonRankListElement mElement in mElements)
		{
			if (mElement.Rank == _rank)
			{
				mCurrentElement = mElement;
			}
		}
		if (mCurrentElement != null)
		{
			HintManagerExtentions.BindHint(HintManager.Instance, mRankSprite, Locale.Instance.GetString("dlf_rank", _rank), TextHintData.Align.Auto);
			mSpriteName = mCurrentElement.SpriteName;
			mRankSprite.spriteName = mSpriteName;
			if (!NGUITools.GetActive(mRankSprite.gameObject))
			{
				NGUITools.SetActive(mRankSprite.gameObject, true);
			}
		}
		else
		{
			NGUITools.SetActive(mRankSprite.gameObject, false);
		}
	}

	public void Setup(DragonObjectModel _dragon)
	{
		// The rank and the rank definition are both derived from the victory count; the definition
		// supplies the bonus coefficient for the hint.
		int dragonRank = DLFUtility.CalcRang(_dragon.VictoryCount);
		DLFDragonRanksDefinition rangDef = DLFUtility.GetRangDef(_dragon.VictoryCount);
		Setup(dragonRank);
		if (mCurrentElement != null)
		{
			// Style tags are stripped from the localized template before formatting, and the
			// coefficient is shown as a percentage: 0.15 gives 15.
			HintManagerExtentions.BindHint(HintManager.Instance, mRankSprite, Locale.Instance.GetString("dlf_dragon_view_rank") + ": " + dragonRank + " \n" + string.Format(Regex.Replace(Locale.Instance.GetString("dlf_to_force_attack_and_health"), "</?style.*?>", string.Empty), rangDef.power_bonus_coef * 100f));
		}
	}

	private void Start()
	{
		// Reapplies the stored sprite name if Setup ran before Start; if Setup has not run,
		// mRankSprite is still null and nothing changes.
		if (mRankSprite != null)
		{
			mRankSprite.spriteName = mSpriteName;
		}
	}

	public virtual void Dispose()
	{
		if (mCurrentElement != null)
		{
			HintManager.Instance.UnbindHint(mRankSprite);
		}
		mRankSprite = null;
		mCurrentElement = null;
	}
}
