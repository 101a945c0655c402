/*
 * Shows the icon of the object held in a pocket view model; UpdateView also hides this game object
 * when the pocket is empty.
 */
using Assets.Scripts.GameData.ViewModels;
using UnityEngine;

public class PocketMediator : ViewBaseForViewModel<PocketViewModel>, System.IDisposable
{
	[SerializeField]
	private TextureLoaderMediator mObjectImage;

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	public void UpdateView()
	{
		if (!base.ViewModel.IsEmpty)
		{
			mObjectImage.LoadTexture(base.ViewModel.GetObject().IconId, false);
		}
		base.gameObject.SetActive(!base.ViewModel.IsEmpty);
	}
}
