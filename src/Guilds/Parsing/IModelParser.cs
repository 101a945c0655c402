/*
 * Writes AJSValue data into notifying model entities, either along a string property path or
 * through a lambda expression selecting a property or dictionary. Typed helpers set, clear,
 * filter, fill and parse values and definitions, each optionally scoped by an inner property path.
 * The delegates at the end give untyped internal and typed public callback shapes for list and
 * property changes.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Guilds.Models.Messages;

namespace Guilds.Parsing 
{
	public interface IModelParser : IServiceBase, IModelService 
	{
        /// <summary>
        /// The optional host and objectName both default to null when omitted.
        /// </summary>
        void	ParseModel(object obj, List<string> propertyPath, AJSValue propertyValue, string objectName = null, INotifyingEntity host = null);
		
		void	SetProperty<TEntity, TValue>(TEntity entity, Expression<Func<TEntity, TValue>> propertyExpression, 
			TValue value, List<string> innerPropertyPath = null) where TEntity : INotifyingEntity;

		void	ClearDictionary<TEntity, TKey, TValue>(TEntity entity, 
			Expression<Func<TEntity, System.Collections.Generic.Dictionary<TKey, TValue>>> dictionaryExpression,
			List<string> innerPropertyPath = null) where TEntity : INotifyingEntity;

		/// <summary>
		/// The predicate is typed on the selected dictionary's key-value pairs, so the test can use
		/// both key and value.
		/// </summary>
		void	RemoveAll<TEntity, TKey, TValue>(TEntity entity, 
			Expression<Func<TEntity, System.Collections.Generic.Dictionary<TKey, TValue>>> dictionaryExpression,
			Predicate<System.Collections.Generic.KeyValuePair<TKey, TValue>> predicate, 
			List<string> innerPropertyPath = null)	where TEntity : INotifyingEntity;

		void	FillDictionary<TEntity, TKey, TValue>(TEntity entity,
			Expression<Func<TEntity, System.Collections.Generic.Dictionary<TKey, TValue>>> dictionaryExpression, 
			System.Collections.Generic.Dictionary<TKey, TValue> sourceDictionary) where TEntity : INotifyingEntity;

		void	ParseProperty<TEntity, TValue>(TEntity entity, 
			Expression<Func<TEntity, TValue>> propertyExpression,
			AJSValue propertyValue, List<string> innerPropertyPath = null) where TEntity : INotifyingEntity;

		T		Parse<T>(AJSValue propertyValue);

		void	ParseDef<T>(T def, AJSValue propertyValue) where T : INotifyingEntity, IBaseDefinition;

		/// <summary>
		/// Non-generic counterpart of Parse&lt;T&gt;, taking the target type at run time and
		/// returning object.
		/// </summary>
		object 	Parse(Type _sourceType, AJSValue _commandData);
	}
	
	internal delegate void ListChanged(string name, System.Collections.IList list);
	
	public delegate void ListChanged<T>(List<T> list);
	
	internal delegate void PropertyChanged(string name, object oldValue, object newValue);
	
	/// <summary>
	/// Typed form of the internal PropertyChanged, without the name argument.
	/// </summary>
	public delegate void PropertyChanged<T>(T oldValue, T newValue);
}
