/*
 * Keeps an ordered list of child view models that mirrors a dictionary held by a model entity.
 * SetSource subscribes to the dictionary's change events and rebuilds the list from the
 * dictionary's current values. Each source item maps to exactly one child view model, which
 * subclasses fill through InitializeViewModel. Every add or update re-sorts the list with
 * CompareViewModels and raises ItemAdded, ItemRemoved and ListSorted so a bound view can follow
 * along.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Guilds.Parsing;

namespace Guilds.Views
{
    public abstract class SubListVM<TItem, TViewModel> : SubListVMBase<TViewModel>
        where TViewModel : ViewModelBase
    {
        /// <summary>
        /// Keyed by the item itself. Adding an item that equals one already present makes
        /// Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<TItem, TViewModel> _items = new Dictionary<TItem, TViewModel>();
        /// <summary>
        /// Holds the same view models as _items, in display order, and is handed out directly
        /// through ViewModels.
        /// </summary>
        private readonly List<TViewModel> _viewModels = new List<TViewModel>();

        /// <summary>
        /// A binder separate from the base Binder, so the source subscription can be dropped on its
        /// own each time the source changes.
        /// </summary>
        private readonly Binder _sourceBinder;

        public SubListVM(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            _sourceBinder = new Binder(Use<IModelBindingService>());
        }

        public override IList<TViewModel> ViewModels
        {
            get { return _viewModels; }
        }

        public void SetSource<TEntity, TKey>(TEntity entity, Expression<Func<TEntity, Dictionary<TKey, TItem>>> dictionaryExpression)
            where TEntity : INotifyingEntity
        {
            // Dropping the old subscription first stops events from a previous source from
            // reaching this list after a switch.
            _sourceBinder.Release();
            Guilds.Parsing.DictionaryChanged onDictionaryChanged = delegate (string name, DictionaryEvent @event, object key, object item)
            {
                // Unboxing null into a value-type TKey would throw, so a null key is replaced with
                // default(TKey) before the cast.
                if (UWP.UWPWrapper.IsValueType(typeof (TKey)) && key == null)
                {
                    key = default(TKey);
                }
                DictionaryChanged(@event, (TKey) key, (TItem) item);
            };

            Use<IModelBindingService>().BindDictionaryUnsafe(_sourceBinder, entity, dictionaryExpression, onDictionaryChanged);
            // The expression must select a property, because the member is cast to PropertyInfo
            // and read by reflection.
            var memberInfo = (System.Reflection.PropertyInfo)dictionaryExpression.GetMemberInfo();
            var dictionary = (Dictionary<TKey, TItem>)memberInfo.GetValue(entity, null);
            if (dictionary == null)
            {
                throw new ArgumentException("source dictionary is null");
            }
            // Existing view models are removed and disposed before the list is repopulated. With n
            // values, AddItem then sorts n times.
            Clear();
            foreach (var item in dictionary.Values)
            {
                AddItem(item);
            }
        }

        protected void Clear()
        {
            // The keys are copied because RemoveItem changes _items while the loop runs.
            foreach (var item in _items.Keys.ToList())
            {
                RemoveItem(item);
            }
        }

        private void DictionaryChanged<TKey>(DictionaryEvent @event, TKey key, TItem item)
        {
            // ItemUpdated only re-sorts the list and does not re-initialize the view model.
            // Updated is ignored, and any unlisted event throws.
            switch (@event)
            {
                case DictionaryEvent.ItemAdded:
                    AddItem(item);
                    break;
                case DictionaryEvent.ItemRemoved:
                    RemoveItem(item);
                    break;
                case DictionaryEvent.Nulled:
                case DictionaryEvent.Cleared:
                    foreach (var itemKV in _items.Keys.ToList())
                    {
                        RemoveItem(itemKV);
                    }
                    break;
                case DictionaryEvent.ItemUpdated:
                    UpdateItem(item);
                    break;
                case DictionaryEvent.Updated:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("event", @event, null);
            }
        }

        private void UpdateItem(TItem item)
        {
            SortItems();
        }

        private void AddItem(TItem item)
        {
            var viewModel = CreateChildViewModel<TViewModel>();
            InitializeViewModel(item, viewModel);
            _items.Add(item, viewModel);
            _viewModels.Add(viewModel);
            // The reported index is the append position, Count - 1. SortItems then reorders the
            // list and announces the new order through ListSorted.
            ItemAdded(() => ViewModels, viewModel, _viewModels.Count - 1);
            SortItems();
        }

        private void SortItems()
        {
            _viewModels.Sort(CompareViewModels);
            ListSorted(() => ViewModels);
        }



        private void RemoveItem(TItem item)
        {
            TViewModel viewModel;
            if (_items.TryGetValue(item, out viewModel))
            {
                _items.Remove(item);
                // The index is taken before removal so that the notification reports the item's
                // former position.
                var index = _viewModels.IndexOf(viewModel);
                _viewModels.Remove(viewModel);
                ItemRemoved(() => ViewModels, viewModel, index);
                // The view model is disposed only after listeners have been told it was removed.
                viewModel.Dispose();
            }
        }

        protected abstract void InitializeViewModel(TItem item, TViewModel viewModel);


        protected override void OnDispose()
        {
            _sourceBinder.Release();
            base.OnDispose();
        }
        
    }
}
