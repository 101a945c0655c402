using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of crops in the crop selection dialog: one element per crop of the farm. Choosing one
/// reports its data through OnItemSelected.
/// </summary>
public class CropSelectionListMediator : ViewBaseForViewModel<CropSelectionListViewModel>
{
	[SerializeField]
	private UIGrid mGrid;

	private readonly List<CropsSelectionElementMediator> mElements = new List<CropsSelectionElementMediator>();

	public event Action<ICropElementData> OnItemSelected;

	public override ViewType ViewType
	{
		get { return ViewType.ChildComponent; }
	}

	protected override void PrepareBindings()
	{
		Bind(() => Crops, vm => vm.Crops);
	}

	/// <summary>
	/// Write-only binding: each new list rebuilds the elements.
	/// </summary>
	public List<ICropElementData> Crops
	{
		get { return null; }
		set
		{
			Clear();
			if (value == null)
			{
				return;
			}
			foreach (var crop in value)
			{
				var viewModel = ViewModel.CreateChildViewModel<CropsSelectionElementViewModel>();
				viewModel.Init(crop);
				var element = Use<IGuiManager>().CreateView<CropsSelectionElementMediator>(mGrid.gameObject, null, viewModel);
				element.Init();
				element.OnItemSelected += OnElementSelected;
				mElements.Add(element);
			}
			mGrid.Reposition();
		}
	}

	public void Clear()
	{
		foreach (var element in mElements)
		{
			if (element != null)
			{
				element.OnItemSelected -= OnElementSelected;
				NGUITools.Destroy(element.gameObject);
			}
		}
		mElements.Clear();
	}

	public void HightLightItem(string cropTypeId)
	{
		foreach (var element in mElements)
		{
			if (element != null && element.ViewModel.ValueObject.TypeId == cropTypeId)
			{
				element.HightLight(true);
				return;
			}
		}
	}

	private void OnElementSelected(ICropElementData crop)
	{
		if (OnItemSelected != null)
		{
			OnItemSelected(crop);
		}
	}
}
