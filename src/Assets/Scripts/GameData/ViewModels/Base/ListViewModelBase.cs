/*
 * Keeps a list of child view models in step with a data list: existing elements are reused through
 * the setter, surplus ones are disposed and detached, missing ones are created, parented and
 * filled, and then ElementViewModels raises a change.
 */
namespace Assets.Scripts.GameData.ViewModels.Base
{
	using System.Collections.Generic;
	using System.Linq.Expressions;

	using UnityEngine;

	internal abstract class ListViewModelBase<TElementViewModel> : ViewModelBase where TElementViewModel : class, IViewModel
	{
		#region properties

		public List<TElementViewModel> ElementViewModels
		{
			get { return _elementViewModels; }
			private set { }
		}

		#endregion

		#region fields

		private List<TElementViewModel> _elementViewModels = new List<TElementViewModel>();

		#endregion

		#region constructor

		public ListViewModelBase(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
		{
		}

		#endregion

		#region api

		protected void RebuildElementViewModels<TData>(IList<TData> data, DataSetter<TData> setter)
		{
			int prevCount = _elementViewModels.Count;
			int curCount = data.Count;

			int minCount = Mathf.Min(prevCount, curCount);

			for (var i = 0; i < minCount; i++)
			{
				setter(_elementViewModels[i], data[i]);
			}

			for (var i = minCount; i < prevCount; i++)
			{
				// Always index minCount: each removal shifts the next surplus element down.
				// Example: 5 elements and 2 data items remove index 2 three times.
				TElementViewModel model = _elementViewModels[minCount];

				model.Dispose();

				_elementViewModels.Remove(model);
				Children.Remove(model);
			}

			for (var i = minCount; i < curCount; i++)
			{
				TElementViewModel model = CreateChildViewModel<TElementViewModel>();
				setter(model, data[i]);
				_elementViewModels.Add(model);
				AddChild(model);
				model.AddParent(this);
			}

			PropertyChanged(()=> ElementViewModels);
		}

		#endregion

		protected delegate void DataSetter<TData>(TElementViewModel elementViewModel, TData datum);
	}
}
