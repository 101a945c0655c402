/*
 * Shows one essence icon in the spray dialog. Init stores the definition and loads its icon, and
 * OnClick opens the essence info dialog by name and plays a click sound.
 */
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

public class DialogSprayDragonEssenceElementMediator : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mTextureLoader;

	private ResourceDefinition mEssenceDefinition;

	public void Init(ResourceDefinition _essenceDefinition)
	{
		mEssenceDefinition = _essenceDefinition;
		mTextureLoader.LoadTexture(_essenceDefinition.IconId);
	}

	private void OnClick()
	{
		GuiManager.I.ShowDialog<DialogEssencesInfoMediator>().Init(mEssenceDefinition.Name);
		FxSoundManager.Instance.SoundManager.Play("click");
	}
}
