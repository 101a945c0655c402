/*
 * Shows one resource's icon through one of two texture loaders and, on click, opens an OK dialog
 * with its localized title and description. Init must run before OnClick, because OnClick reads
 * the definition that Init stores; Clear unloads both loaders and drops every subscriber of both
 * events.
 */
using System;
using UnityEngine;

public class DLFMaterialItemMediator : MonoBehaviour 
{
	[SerializeField]
	private TextureLoaderMediator mIconLoader;
	[SerializeField]
	private DLFTextureLoaderMediator mDLFIconLoader;
	
	private ResourceDefinition mDef;

	public event Action OnConfirm;

	public event Action OnCancel;

	public TextureLoaderMediator IconLoader
	{
		get{return mIconLoader;}
	}
	
	public DLFTextureLoaderMediator DLFIconLoader
	{
		get{return mDLFIconLoader;}
	}
	
	public void Init(ResourceDefinition _def, long _amount, bool _useDLFTextureLoader = false)
	{
		mDef = _def;

		// Only the non-DLF path binds a hint, which is why Clear unbinds a hint from mIconLoader
		// alone.
		if (_useDLFTextureLoader)
		{
			mDLFIconLoader.LoadTexture(mDef.IconId, false);
		}
		else
		{
			mIconLoader.LoadTexture(mDef.IconId, false);
			HintManager.Instance.BindHint(mIconLoader.Texture, Locale.Instance.GetString(mDef.Name));
		}
	}

	public void OnClick()
	{
		var materialDefinition = mDef as MaterialDefinition;
		// For a MaterialDefinition the header and body come from GetTitle and GetDescription; any
		// other definition uses its Name for both.
		var descriptionInMarket = Locale.Instance.GetString(materialDefinition == null ? mDef.Name : materialDefinition.GetTitle);
		var descriptionText = materialDefinition == null ? descriptionInMarket : Locale.Instance.GetString(materialDefinition.GetDescription);
		
		GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(descriptionInMarket, descriptionText, "close");
	}
	
	public void Clear()
	{
		if (mIconLoader != null)
		{
			mIconLoader.Unload();
			HintManager.Instance.UnbindHint(mIconLoader.Texture);
		}

		if (mDLFIconLoader != null)
		{
			mDLFIconLoader.Unload();
		}

		OnConfirm = null;
		OnCancel = null;
	}
}
