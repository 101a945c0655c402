/*
 * Toggles the loading element and the icon opposite each other, skipping the icon when it is this
 * mediator's own GameObject so the loader never deactivates itself.
 */
using UnityEngine;

public class DLFTextureLoaderMediator : TextureLoaderMediator
{
	protected override void UpdateVisibility(bool isLoading)
	{
		if (mLoadingElement != null)
		{
			Disabler.SetActive(mLoadingElement.gameObject, isLoading);
		}

		if (mIcon != null && mIcon.gameObject != gameObject)
		{
			Disabler.SetActive(mIcon.gameObject, !isLoading);
		}
	}
}
