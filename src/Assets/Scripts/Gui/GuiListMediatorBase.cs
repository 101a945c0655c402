/*
 * Base for GUI mediators that show one child view per element view model. It keeps the views it
 * created and resizes that list to match a new element list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Gui
{
  abstract class GuiListMediatorBase<T, TElementViewModel> : ViewBaseForViewModel<T>
      where T : class, IViewModel
      where TElementViewModel : class, IViewModel
  {
    protected GuiListMediatorBase() { }

    List<IView> _elementViews = new List<IView>();

    protected void RebuildElementViews<TView>(GameObject parentObject, List<TElementViewModel> elementViewModels)
            where TView : ViewBaseForViewModel<TElementViewModel>
    {
      int currentCount = _elementViews.Count;
      int newCount = elementViewModels.Count;
      // Views below this index are kept as they are. Example: with 5 views and 3 models, indices 4
      // and 3 are disposed. With 2 views and 4 models, views are created for models 2 and 3.
      int targetCount = Mathf.Min(currentCount, newCount);

      // delete extra views
      for (int i = currentCount - 1; i >= targetCount; i--)
      {
        _elementViews[i].Dispose();
        _elementViews.RemoveAt(i);
      }

      // create new views
      for (int i = targetCount; i < newCount; i++)
      {
        IView newView = Use<IGuiManager>().CreateView<TView>(parentObject, null, elementViewModels[i]);
        _elementViews.Add(newView);
      }
    }
  }
}
