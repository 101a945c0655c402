/*
 * Builds a reward drum from three copies of the reward list in a grid and scrolls it to a chosen
 * reward with a position tween. GoToReward disables the action button and tweens the grid so the
 * target sits in slot 1. When the tween finishes, the element list is rotated to match, the panel
 * offset and clip are reset, and the button is re-enabled. Rewards are matched through a
 * transform-to-reward map.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.ViewModels;
using UnityEngine;

public class RandomRewardDrumMediator : MonoBehaviour
{
	[SerializeField]
	private Layout mGrid;
	[SerializeField]
	private UIPanel mPanel;
	[SerializeField]
	private TweenPosition mTweener;
	
	private UIButton _actionButton;
	private RandomRewardGroup _rewardsData;
	private int _currentIndex = 1;
	private List<Transform> elements = new List<Transform>();
	private Dictionary<Transform, RewardViewItem> rewardsMap = new Dictionary<Transform, RewardViewItem>();
	
	public void Init(RandomRewardGroup rewardsData, UIButton actionButton, string currentRewardTypeId)
	{	
		_actionButton = actionButton;
		_rewardsData = rewardsData;
		
		_rewardsData.RandomRewardChanged += OnRandomRewardChanged;
		
		AddRewards();
		
		EventDelegate.Add(mTweener.onFinished, TweenCompleteHandler);
		
		if (currentRewardTypeId != null)
		{
			// First throws if no reward has the given id; passing false snaps without animation.
			GoToReward(_rewardsData.Rewards.First(reward => reward.Id == currentRewardTypeId), false);
		}
	}

    private void OnRandomRewardChanged(bool animate)
    {
        GoToReward(_rewardsData.RandomReward, animate);
    }
	
	private void GoToReward(RewardViewItem currentReward, bool _animate)
	{
		//disable button to prevent many clicks
		_actionButton.enabled = false;
		
		// Scans from index Count - 4 down to 0, so the last three elements are never picked and
		// the highest match wins. With no match, _currentIndex keeps its previous value.
		for (var i = elements.Count - 3; i-- > 0; )
		{
			if (rewardsMap[elements[i]] == currentReward)
			{
				_currentIndex = i;
				break;
			}
		}
		
		mTweener.from = new Vector3(0, 0);
		// Shifts the grid left by (_currentIndex - 1) cells: index 5 with cell width 100 gives x =
		// -400.
		mTweener.to = new Vector3((1 - _currentIndex) * mGrid.fixedCellSize.x, 0);
		mTweener.duration = _animate ? 2f : 0f;
		
		mTweener.ResetToBeginning();
		
		mTweener.PlayForward();
	}
	
	private void TweenCompleteHandler()
	{		
		var newElements = new List<Transform>();
		// Rotates the list to start at _currentIndex - 1 so the target lands at index 1. With 12
		// elements and index 5, the new order is 4..11, then 0..3.
		for (var i = _currentIndex - 1; i < elements.Count; i++)
		{
			newElements.Add(elements[i]);
		}
		for (var i = 0; i < _currentIndex - 1; i++)
		{
			newElements.Add(elements[i]);
		}
		
		_currentIndex = 1;
		
		elements = newElements;
		
		mGrid.Init(elements);
		
		mPanel.gameObject.transform.localPosition = new Vector3(0, 0);
		
		var range = mPanel.finalClipRegion;
		range.x = 0;
		mPanel.baseClipRegion = range;
		
		mGrid.Reposition();
		
		_actionButton.enabled = true;
	}
	
	private void AddRewards()
	{
		// Three passes, so each reward appears three times in the drum.
		for (var i = 3; i-- > 0; )
		{
			foreach (var rewardViewItem in _rewardsData.Rewards)
			{
				var prefab = ResourceStorage.Instance.Get<GameObject>("RandomRewardElement");
				var gameobject = NGUITools.AddChild(mGrid.gameObject, prefab);
				var drumElement = gameobject.GetComponent<RandomRewardElementMediator>();
				drumElement.SetItem(rewardViewItem);
				elements.Add(drumElement.transform);
				rewardsMap.Add(drumElement.transform, rewardViewItem);
			}
		}
		
		mGrid.Init(elements);
		mGrid.Reposition();
	}
	
	private void OnDestroy()	
	{
		if (_rewardsData != null)
			_rewardsData.RandomRewardChanged -= OnRandomRewardChanged;
		
		EventDelegate.Remove(mTweener.onFinished, TweenCompleteHandler);

		elements.Clear();
	}
}
