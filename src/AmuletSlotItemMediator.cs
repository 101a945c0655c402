using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One amulet slot of an armor in the armor info dialog: the inserted amulet's icon and rarity,
/// or the empty-slot hint. A click runs ItemSelected.
/// </summary>
public class AmuletSlotItemMediator : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mAmuletTextureLoader;

	[SerializeField]
	private RarityRatingElement mRatingObject;

	[SerializeField]
	private GameObject mEmptyObject;

	public List<EventDelegate> ItemSelected = new List<EventDelegate>();

	public AmuletDefinition Amulet { get; private set; }

	public int Slot { get; private set; }

	/// <summary>
	/// A null amulet shows the slot as empty.
	/// </summary>
	public void Init(AmuletDefinition amulet, int slot)
	{
		Amulet = amulet;
		Slot = slot;
		bool haveAmulet = amulet != null;
		Disabler.SetActive(mAmuletTextureLoader, haveAmulet);
		Disabler.SetActive(mRatingObject, haveAmulet);
		Disabler.SetActive(mEmptyObject, !haveAmulet);
		if (haveAmulet)
		{
			mAmuletTextureLoader.LoadTexture(amulet.IconId, false);
			mRatingObject.SetRarity(amulet.Rarity);
		}
	}

	private void OnClick()
	{
		EventDelegate.Execute(ItemSelected);
	}
}
