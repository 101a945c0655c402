/*
 * Keeps a list of child views in step with a list of element view models by count alone. Surplus
 * views at the tail are disposed, and views for new trailing items are created through the GUI
 * manager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Gui
{
    internal abstract class ListViewBase<T, TElementViewModel> : ViewBaseForViewModel<T>
        where T : class, IViewModel
        where TElementViewModel : class, IViewModel
    {
        /// <summary>
        /// Views owned by this list, in the same index order as the element view models they were
        /// created for.
        /// </summary>
        private List<IView> _elementViews = new List<IView>();

        /// <summary>
        /// Views at indices both lists share are kept and not rebound, so the view at index i keeps
        /// the model it was first created with. Example: old 5, new 3 disposes views 4 and 3. Old
        /// 2, new 4 creates views for items 2 and 3.
        /// </summary>
        protected void RebuildElementViews<TView>(GameObject parentObject, List<TElementViewModel> elementViewModels)
            where TView : ViewBaseForViewModel<TElementViewModel>
        {
            var oldCount = _elementViews.Count;
            var newCount = elementViewModels.Count;
            int sharedCount = Mathf.Min(oldCount, newCount);
            // Removes from the end backwards so that RemoveAt never shifts an index that the loop
            // has yet to visit.
            for (int i = oldCount - 1; i >= sharedCount; i--)
            {
                _elementViews[i].Dispose();
                _elementViews.RemoveAt(i);
            }
            for (int i = sharedCount; i < newCount; i++)
            {
                var view = Use<IGuiManager>().CreateView<TView>(parentObject, null, elementViewModels[i]);
                _elementViews.Add(view);
            }
        }
    }
}
