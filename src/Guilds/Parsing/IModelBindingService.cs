/*
 * Bindings between notifying model entities and binders: entities report property, branch, list
 * and dictionary changes through the On methods, binders attach a callback to one member through
 * the Bind methods, and the Release overloads work by entity, binder, binder and entity, or
 * binder, entity and name.
 */
using System;
using System.Collections;
using System.Linq.Expressions;

namespace Guilds.Parsing 
{
	public interface IModelBindingService : IResettable, IServiceBase, IModelService
	{
		void OnDictionaryChanged(INotifyingEntity entity, string name, DictionaryEvent @event, object key, object item);

		void OnListChanged(INotifyingEntity entity, string name, IList list);

		void OnBranchChanged(INotifyingEntity entity, string propertyName);

		void OnPropertyChanged(INotifyingEntity entity, string name, object oldValue, object newValue);

		void Release(INotifyingEntity entity);

		void Release(ModelBindingService.Binder binder);

		void Release(ModelBindingService.Binder binder, INotifyingEntity entity);

		/// <summary>
		/// The member is picked with an expression such as e =&gt; e.Level, and the callback is a
		/// PropertyChanged&lt;TValue&gt; taking old and new values of that type.
		/// </summary>
		void BindProperty<TEntity, TValue>(ModelBindingService.Binder binder, TEntity entity,
			Expression<Func<TEntity, TValue>> propertyExpression, PropertyChanged<TValue> propertyChanged)
				where TEntity : INotifyingEntity;

		void BindBranch<TEntity, TValue>(ModelBindingService.Binder binder, TEntity entity,
			Expression<Func<TEntity, TValue>> propertyExpression, Action	branchChanged)
				where TEntity : INotifyingEntity;

		void BindDictionary<TEntity, TKey, TValue>(ModelBindingService.Binder binder, TEntity entity, 
			Expression<Func<TEntity, System.Collections.Generic.Dictionary<TKey, TValue>>> dictionaryExpression,
			DictionaryChanged<TKey, TValue> dictionaryChanged)
				where TEntity : INotifyingEntity;

		void BindList<TEntity, TValue>(ModelBindingService.Binder binder, TEntity entity,
			Expression<Func<TEntity, System.Collections.Generic.List<TValue>>> listExpression,
			ListChanged<TValue> listChanged)
				where TEntity : INotifyingEntity;

		void Release(ModelBindingService.Binder binder, INotifyingEntity entity, string name);

		/// <summary>
		/// Unlike BindDictionary, takes an untyped Expression and the untyped DictionaryChanged
		/// delegate, so key and item types are not checked at compile time.
		/// </summary>
		void BindDictionaryUnsafe(ModelBindingService.Binder binder, INotifyingEntity entity, Expression dictionaryExpression, DictionaryChanged dictionaryChanged);
	}
}
