/*
 * Keeps a flat list of Records, each tying one callback to an entity and a member name on behalf
 * of a Binder. Bind methods resolve a member lambda to its owning entity and member name through
 * Target, then add a record. Models report changes through the On...Changed methods, which call
 * each matching record's callback of that kind plus any branch callback. Bindings are removed by
 * entity, by Binder, by both, or by member, and Reset drops them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Guilds.Parsing
{
	/// <summary>
	/// Keeps the callbacks bound to model entities, keyed by entity and member name, and runs them
	/// when the model reports a change of that member. Each binding belongs to a Binder, so an owner
	/// releases all of its bindings at once.
	/// </summary>
	public class ModelBindingService : ServiceBase, IModelBindingService
	{
		/// <summary>The bindings of one owner, made through the service it was created with.</summary>
		public class Binder
		{
			private readonly IModelBindingService mService;

			public Binder(IModelBindingService service)
			{
				mService = service;
			}

			/// <summary>
			/// Forwarded with this binder as owner, so Release() can later remove it.
			/// </summary>
			public void BindProperty<TEntity, TValue>(TEntity entity, Expression<Func<TEntity, TValue>> propertyExpression,
				PropertyChanged<TValue> propertyChanged) where TEntity : INotifyingEntity
			{
				mService.BindProperty(this, entity, propertyExpression, propertyChanged);
			}

			public void BindDictionary<TEntity, TKey, TValue>(TEntity entity,
				Expression<Func<TEntity, Dictionary<TKey, TValue>>> dictionaryExpression,
				DictionaryChanged<TKey, TValue> dictionaryChanged) where TEntity : INotifyingEntity
			{
				mService.BindDictionary(this, entity, dictionaryExpression, dictionaryChanged);
			}

			/// <summary>
			/// Keeps the target's dictionary a copy of the source's, holding only the items that
			/// pass the filter (all when it is null); the target's binders hear of every change.
			/// </summary>
			public void StreamDictionary<TSource, TTarget, TKey, TValue>(TSource source,
				Expression<Func<TSource, Dictionary<TKey, TValue>>> sourceExpression, TTarget target,
				Expression<Func<TTarget, Dictionary<TKey, TValue>>> targetExpression, Func<TValue, bool> filter)
				where TSource : INotifyingEntity where TTarget : INotifyingEntity
			{
				// Both expressions must be plain member accesses. The target member must also be a
				// property, because a missing dictionary is created and stored through
				// PropertyInfo.
				Func<TSource, Dictionary<TKey, TValue>> getSource = sourceExpression.Compile();
				MemberExpression targetMember = (MemberExpression)targetExpression.Body;
				string targetName = targetMember.Member.Name;
				Func<TTarget, Dictionary<TKey, TValue>> getTarget = targetExpression.Compile();
				Func<TValue, bool> pass = filter ?? (v => true);

				// Looked up on every use, so a target dictionary replaced elsewhere is picked up.
				// A null one is created and stored first.
				Func<Dictionary<TKey, TValue>> targetDictionary = () =>
				{
					Dictionary<TKey, TValue> dictionary = getTarget(target);
					if (dictionary == null)
					{
						dictionary = new Dictionary<TKey, TValue>();
						((System.Reflection.PropertyInfo)targetMember.Member).SetValue(target, dictionary);
					}
					return dictionary;
				};
				// Rebuilds the target from scratch and reports one Updated event, with a null key
				// and the whole dictionary as the item.
				Action refill = () =>
				{
					Dictionary<TKey, TValue> dictionary = targetDictionary();
					dictionary.Clear();
					Dictionary<TKey, TValue> from = getSource(source);
					if (from != null)
					{
						foreach (KeyValuePair<TKey, TValue> pair in from.Where(p => pass(p.Value)))
						{
							dictionary[pair.Key] = pair.Value;
						}
					}
					mService.OnDictionaryChanged(target, targetName, DictionaryEvent.Updated, null, dictionary);
				};
				// Filled at once, so the target matches the source before any change arrives.
				refill();
				// Example with filter v => v > 0: the source adds a→5 and b→-2, so only a reaches
				// the target and only its ItemAdded is reported to the target's binders.
				BindDictionary(source, sourceExpression, (@event, key, item) =>
				{
					switch (@event)
					{
						case DictionaryEvent.ItemAdded:
						case DictionaryEvent.ItemUpdated:
							if (pass(item))
							{
								targetDictionary()[key] = item;
								mService.OnDictionaryChanged(target, targetName, @event, key, item);
							}
							break;
						// A removal is reported only when the key was in the target, so removing
						// an item the filter kept out stays silent.
						case DictionaryEvent.ItemRemoved:
							if (targetDictionary().Remove(key))
							{
								mService.OnDictionaryChanged(target, targetName, @event, key, item);
							}
							break;
						// Any other event, such as Updated, rebuilds the whole target.
						default:
							refill();
							break;
					}
				});
			}

			/// <summary>
			/// Removes every binding this binder made, on any entity.
			/// </summary>
			public void Release()
			{
				mService.Release(this);
			}

			public void Release(INotifyingEntity entity)
			{
				mService.Release(this, entity);
			}

			/// <summary>
			/// Resolves the same entity and name as the matching Bind call, so a nested expression
			/// releases on the inner entity.
			/// </summary>
			public void Release<TEntity, TValue>(TEntity entity, Expression<Func<TEntity, TValue>> propertyExpression)
				where TEntity : INotifyingEntity
			{
				string name;
				INotifyingEntity target = Target(entity, propertyExpression, out name);
				mService.Release(this, target, name);
			}
		}

		/// <summary>
		/// Each record has one callback set, matching the Bind method that made it. A branch record
		/// also fires on property, dictionary and list changes of its member.
		/// </summary>
		private class Record
		{
			public Binder Binder;
			public INotifyingEntity Entity;
			public string Name;
			public Action<object, object> OnProperty;
			public Action OnBranch;
			public DictionaryChanged OnDictionary;
			public Action<IList> OnList;
		}

		/// <summary>
		/// Searched linearly on every notification. Matching callbacks run in the order they were
		/// bound.
		/// </summary>
		private List<Record> mRecords = new List<Record>();

		public void Reset()
		{
			mRecords = new List<Record>();
		}

		/// <summary>
		/// The entity and member a (possibly nested) member expression ends at: for m =&gt; m.A.B it
		/// is m.A and "B".
		/// </summary>
		private static INotifyingEntity Target<TEntity>(TEntity entity, LambdaExpression expression, out string name)
			where TEntity : INotifyingEntity
		{
			Expression body = expression.Body;
			// A Convert node, such as a boxing to object, is unwrapped first.
			if (body.NodeType == ExpressionType.Convert)
			{
				body = ((UnaryExpression)body).Operand;
			}
			MemberExpression member = (MemberExpression)body;
			name = member.Member.Name;
			// For m => m.A the entity owns the member. For m => m.A.B the inner m.A is compiled
			// and run against the entity to find the owner, which becomes null if that value is
			// null or not an INotifyingEntity.
			if (member.Expression == expression.Parameters[0])
			{
				return entity;
			}
			LambdaExpression owner = Expression.Lambda(member.Expression, expression.Parameters);
			return owner.Compile().DynamicInvoke(entity) as INotifyingEntity;
		}

		private void Add(Binder binder, INotifyingEntity entity, string name, Record record)
		{
			// With no owner the binding is dropped without error, and nothing is ever reported for
			// it.
			if (entity == null)
			{
				return;
			}
			record.Binder = binder;
			record.Entity = entity;
			record.Name = name;
			mRecords.Add(record);
		}

		private IEnumerable<Record> Find(INotifyingEntity entity, string name)
		{
			// A copy: callbacks may bind or release while they run.
			return mRecords.Where(r => ReferenceEquals(r.Entity, entity) && r.Name == name).ToList();
		}

		/// <summary>
		/// The callback gets default(TValue) for any reported value that is not a TValue, so for
		/// bool a null report arrives as false.
		/// </summary>
		public void BindProperty<TEntity, TValue>(Binder binder, TEntity entity,
			Expression<Func<TEntity, TValue>> propertyExpression, PropertyChanged<TValue> propertyChanged)
			where TEntity : INotifyingEntity
		{
			string name;
			INotifyingEntity target = Target(entity, propertyExpression, out name);
			Add(binder, target, name, new Record
			{
				OnProperty = (oldValue, newValue) => propertyChanged(
					oldValue is TValue ? (TValue)oldValue : default(TValue), newValue is TValue ? (TValue)newValue : default(TValue))
			});
		}

		/// <summary>
		/// Branch callbacks take no values and fire on every kind of change reported for the
		/// member.
		/// </summary>
		public void BindBranch<TEntity, TValue>(Binder binder, TEntity entity,
			Expression<Func<TEntity, TValue>> propertyExpression, Action branchChanged)
			where TEntity : INotifyingEntity
		{
			string name;
			INotifyingEntity target = Target(entity, propertyExpression, out name);
			Add(binder, target, name, new Record { OnBranch = branchChanged });
		}

		public void BindDictionary<TEntity, TKey, TValue>(Binder binder, TEntity entity,
			Expression<Func<TEntity, Dictionary<TKey, TValue>>> dictionaryExpression,
			DictionaryChanged<TKey, TValue> dictionaryChanged) where TEntity : INotifyingEntity
		{
			// Keys and items are converted the same way as property values, and the member name is
			// not passed on.
			BindDictionaryUnsafe(binder, entity, dictionaryExpression, (name, @event, key, item) => dictionaryChanged(@event,
				key is TKey ? (TKey)key : default(TKey), item is TValue ? (TValue)item : default(TValue)));
		}

		/// <summary>
		/// The expression must be a LambdaExpression whose body is a member access; otherwise the
		/// casts throw.
		/// </summary>
		public void BindDictionaryUnsafe(Binder binder, INotifyingEntity entity, Expression dictionaryExpression,
			DictionaryChanged dictionaryChanged)
		{
			string name;
			INotifyingEntity target = Target(entity, (LambdaExpression)dictionaryExpression, out name);
			Add(binder, target, name, new Record { OnDictionary = dictionaryChanged });
		}

		public void BindList<TEntity, TValue>(Binder binder, TEntity entity,
			Expression<Func<TEntity, List<TValue>>> listExpression, ListChanged<TValue> listChanged)
			where TEntity : INotifyingEntity
		{
			string name;
			INotifyingEntity target = Target(entity, listExpression, out name);
			// A list that is not a List<TValue> reaches the callback as null.
			Add(binder, target, name, new Record { OnList = list => listChanged(list as List<TValue>) });
		}

		public void OnPropertyChanged(INotifyingEntity entity, string name, object oldValue, object newValue)
		{
			// Find returns a copy, so a callback that binds or releases on this member takes
			// effect from the next notification, and a record released mid-loop still gets this
			// call.
			foreach (Record record in Find(entity, name))
			{
				if (record.OnProperty != null)
				{
					record.OnProperty(oldValue, newValue);
				}
				if (record.OnBranch != null)
				{
					record.OnBranch();
				}
			}
		}

		/// <summary>
		/// Only branch records react, and property, dictionary and list callbacks are not called.
		/// </summary>
		public void OnBranchChanged(INotifyingEntity entity, string propertyName)
		{
			foreach (Record record in Find(entity, propertyName).Where(r => r.OnBranch != null))
			{
				record.OnBranch();
			}
		}

		public void OnDictionaryChanged(INotifyingEntity entity, string name, DictionaryEvent @event, object key, object item)
		{
			// StreamDictionary sends its target's events through here to reach the target's
			// binders.
			foreach (Record record in Find(entity, name))
			{
				if (record.OnDictionary != null)
				{
					record.OnDictionary(name, @event, key, item);
				}
				if (record.OnBranch != null)
				{
					record.OnBranch();
				}
			}
		}

		public void OnListChanged(INotifyingEntity entity, string name, IList list)
		{
			foreach (Record record in Find(entity, name))
			{
				if (record.OnList != null)
				{
					record.OnList(list);
				}
				if (record.OnBranch != null)
				{
					record.OnBranch();
				}
			}
		}

		/// <summary>
		/// Removes the bindings of every binder on this entity, unlike Binder.Release(entity),
		/// which leaves other owners' bindings in place.
		/// </summary>
		public void Release(INotifyingEntity entity)
		{
			mRecords.RemoveAll(r => ReferenceEquals(r.Entity, entity));
		}

		/// <summary>
		/// Binders match by reference.
		/// </summary>
		public void Release(Binder binder)
		{
			mRecords.RemoveAll(r => r.Binder == binder);
		}

		public void Release(Binder binder, INotifyingEntity entity)
		{
			mRecords.RemoveAll(r => r.Binder == binder && ReferenceEquals(r.Entity, entity));
		}

		/// <summary>
		/// Only records for that exact member go, and other members of the same entity stay bound.
		/// </summary>
		public void Release(Binder binder, INotifyingEntity entity, string name)
		{
			mRecords.RemoveAll(r => r.Binder == binder && ReferenceEquals(r.Entity, entity) && r.Name == name);
		}
	}
}
