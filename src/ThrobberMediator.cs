using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

/// <summary>
/// Loading spinner shown over content that is still loading: its sprite turns while visible.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(ThrobberMediator), "Throbber")]
public class ThrobberMediator : ViewBaseForViewModel<ThrobberViewModel>
{
	private const float DegreesPerSecond = 360f;

	[SerializeField]
	private UISprite mSprite;

	public override ViewType ViewType
	{
		get { return ViewType.ChildComponent; }
	}

	public UISprite Sprite
	{
		get { return mSprite; }
	}

	public void SetVisibility(bool visible)
	{
		NGUITools.SetActive(gameObject, visible);
	}

	public override void Update()
	{
		base.Update();
		mSprite.transform.Rotate(0f, 0f, -DegreesPerSecond * Time.deltaTime);
	}
}
