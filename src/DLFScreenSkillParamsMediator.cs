/*
 * Builds a scrollable list of name and description pairs for the skill parameters dialog. Start
 * clones mLabelGroup once per entry under mMovingPanel and stacks the clones downward, each by its
 * height plus a gap. It then adds a collider and refreshes the scroll view. The caption is set
 * separately through SetWindowCaption.
 */
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DLFScreenSkillParamsMediator), "DLFScreenSkillParams")]
public class DLFScreenSkillParamsMediator : ViewBase
{
	[SerializeField]
	private UIButton mButtonClose;

	[SerializeField]
	private UIButton mCrossButtonClose;

	[SerializeField]
	private UILabel mCaption;

	[SerializeField]
	private GameObject mLabelGroup;

	[SerializeField]
	private GameObject mMovingPanel;

	[SerializeField]
	private UIScrollView mScrollView;

	/// <summary>
	/// names and descriptions are paired by index, and the loop walks names, so descriptions needs
	/// at least as many entries.
	/// </summary>
	private string[] names = new string[4] { "dlf_rare_info_name", "dlf_level_info_name", "dlf_rank_info_name", "dlf_skill_info_name" };

	private string[] descriptions = new string[4] { "dlf_rare_info_description", "dlf_level_info_description", "dlf_rank_info_description", "dlf_skill_info_description" };

	private int HEIGHT_SPACE = 15;

	private void Awake()
	{
		base.Events.Map(mButtonClose.onClick, OnButtonCloseClick);
		base.Events.Map(mCrossButtonClose.onClick, OnButtonCloseClick);
	}

	private void Start()
	{
		int offsetY = 0;
		for (int i = 0; i < names.Length; i++)
		{
			GameObject groupObject = Object.Instantiate(mLabelGroup);
			groupObject.transform.parent = mMovingPanel.transform;
			groupObject.transform.localScale = Vector3.one;
			groupObject.transform.localPosition = Vector3.zero;
			groupObject.GetComponent<SkillLabelGroupMediator>().SetNameAndDescription(Locale.Instance.GetString(names[i]), Locale.Instance.GetString(descriptions[i]));
			// Each clone starts at the panel origin and moves down by the running offset; with
			// heights 40 and 60, the second clone sits at -55 and the third at -130.
			groupObject.transform.localPosition -= new Vector3(0f, offsetY);
			offsetY += groupObject.GetComponent<SkillLabelGroupMediator>().GetHeight() + HEIGHT_SPACE;
		}
		// The collider and scrollbar refresh run after the loop, so they see every clone.
		NGUITools.AddWidgetCollider(mMovingPanel);
		mScrollView.UpdateScrollbars();
	}

	public void SetWindowCaption(string caption)
	{
		mCaption.text = caption;
	}

	private void OnButtonCloseClick()
	{
		Close();
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Screen;
		}
	}
}
