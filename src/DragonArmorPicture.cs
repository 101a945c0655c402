/*
 * Shows an armor's icon and rarity, spins a loader sprite while the icon loads, and opens the
 * armor info dialog on click. Setup looks up the definition by the model's type id, shows the
 * loader, requests the texture asynchronously and hides the loader in the load callback.
 */
using UnityEngine;

public class DragonArmorPicture : MonoBehaviour
{
	public float LoaderAngleStep = -30f;

	public float LoaderRotationSpeed = 10f;

	public UITexture mArmorPic;

	public RarityRatingElement mRarity;

	private ArmorModel mArmorModel;

	private Transform loaderTransform;

	public UISprite SkillIconLoader;

	private bool mDestroyed;

	public void Setup(ArmorModel _armor_model)
	{
		mArmorModel = _armor_model;
		ArmorDefinition armor = Locator.GlobalModel.Definitions.Armors.GetArmor(mArmorModel.TypeId);
		if (SkillIconLoader != null)
		{
			NGUITools.SetActive(SkillIconLoader.gameObject, true);
		}
		ResourceStorage.Instance.Get<Texture>(armor.IconId, this, delegate(Texture _texture)
		{
			// The texture can arrive after this object is destroyed; mDestroyed, set in OnDestroy,
			// keeps the callback away from destroyed widgets.
			if (!mDestroyed)
			{
				if (mArmorPic != null)
				{
					mArmorPic.mainTexture = _texture;
				}
				if (SkillIconLoader != null)
				{
					NGUITools.SetActive(SkillIconLoader.gameObject, false);
				}
			}
		}, false, true);
		mRarity.SetRarity(armor.Rarity);
	}

	private void Start()
	{
		if (SkillIconLoader != null)
		{
			loaderTransform = SkillIconLoader.transform;
		}
		mDestroyed = false;
	}

	public void OnClick()
	{
		GuiManager.I.ShowDialog<DialogArmorInfoMediator>().Init(mArmorModel, Assets.Scripts.GameData.ViewModels.ArmorSnapshot.GetArmorSnapshot(mArmorModel));
	}

	private void Update()
	{
		if (!(SkillIconLoader != null) || !NGUITools.GetActive(SkillIconLoader))
		{
			return;
		}
		Vector3 localEulerAngles = loaderTransform.localRotation.eulerAngles;
		// The angle moves in whole steps: with speed 10 and step -30, Time.time 1.26 gives
		// RoundToInt(12.6) = 13 and z = -390, so the loader turns 30 degrees ten times a second.
		localEulerAngles.z = LoaderAngleStep * Mathf.RoundToInt(Time.time * LoaderRotationSpeed);
		loaderTransform.localRotation = Quaternion.Euler(localEulerAngles);
	}

	private void OnDestroy()
	{
		mDestroyed = true;
	}
}
