/*
 * Turns script values into model objects and applies later updates to existing models, raising
 * change events through the binding service as it goes. The public entry points first resolve a
 * lambda to the object that holds its last member (Owner) and can walk an inner path from there
 * (Navigate). They then either set a value at the end of the path (SetAtPath) or merge new state
 * into the model already in place (Merge). Parse builds values recursively: basic values go
 * through the shared converter, and arrays, generic dictionaries and lists are built item by item.
 * Other objects are created and then populated property by property. Every write goes through
 * SetMember or SetItem, which pair the change with property, dictionary and [AlsoNotify] events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Guilds.Attributes;
using Guilds.Models;
using Guilds.Parsing.Converters;

namespace Guilds.Parsing
{
	/// <summary>
	/// Builds models from script values (shared-logic state, server replies, definitions) and changes
	/// models along property paths, reporting each change to IModelBindingService so bound views
	/// follow. A key is looked up as [SerializedName], as the C# name, then in snake_case. An object
	/// whose "MetaType" field names a subclass of the expected type is built as that subclass.
	/// </summary>
	public class ModelParser : ServiceBase, IModelParser
	{
		private const string MetaTypeField = "MetaType";

		/// <summary>
		/// One converter is shared by all instances and by the static helpers, and every
		/// basic-value conversion goes through it.
		/// </summary>
		private static readonly BasicTypesConverter _basic = new BasicTypesConverter();

		/// <summary>
		/// Caches MetaType lookups under the base type's full name, a "/" and the meta name. A miss
		/// is stored as null too, so a name that matches nothing is searched only once. FindType
		/// locks it because all instances share it.
		/// </summary>
		private static readonly Dictionary<string, Type> _typesByName = new Dictionary<string, Type>();

		#region static helpers

		/// <summary>
		/// Puts an underscore before each capital that is not first and not already after an
		/// underscore, then lowers the capital: "MetaType" gives "meta_type" and "Is_X" gives
		/// "is_x". Each capital in a run gets its own underscore, so "ID" gives "i_d".
		/// </summary>
		public static string ToSnakeCase(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return name;
			}
			var sb = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (char.IsUpper(c))
				{
					if (i > 0 && name[i - 1] != '_')
					{
						sb.Append('_');
					}
					sb.Append(char.ToLowerInvariant(c));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Splits on underscores, drops empty parts and upper-cases each part's first letter,
		/// keeping the rest as it is: "meta_type" gives "MetaType" and "__a__b" gives "AB".
		/// </summary>
		public static string FromSnakeCase(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return name;
			}
			var sb = new StringBuilder();
			foreach (string part in name.Split('_'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				sb.Append(char.ToUpperInvariant(part[0]));
				sb.Append(part.Substring(1));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Public read-write properties, less indexers and state ids that are not serialized.
		/// </summary>
		public static bool ShouldMapProperty(PropertyInfo property)
		{
			if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
			{
				return false;
			}
			// GetGetMethod and GetSetMethod without arguments return only public accessors, so a
			// property readable or writable only through non-public accessors is left out.
			if (property.GetGetMethod() == null || property.GetSetMethod() == null)
			{
				return false;
			}
			var stateId = (StateIdAttribute)Attribute.GetCustomAttribute(property, typeof(StateIdAttribute));
			// A property without [StateId] is mapped, and one with it is mapped only when its
			// Serialize flag is set.
			return stateId == null || stateId.Serialize;
		}

		/// <summary>
		/// True for a type carried as an object with fields: not a basic value, collection or script value.
		/// </summary>
		public static bool IsObject(object value, Type type)
		{
			if (type == null)
			{
				// With no declared type, the value's runtime type decides; a null value with a
				// null type is not an object.
				type = value != null ? value.GetType() : null;
			}
			if (type == null || type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal))
			{
				return false;
			}
			if (typeof(AJSValue).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type))
			{
				return false;
			}
			// Nullable value types, and types the converter can write as a basic value, are leaves
			// rather than objects.
			if (Nullable.GetUnderlyingType(type) != null || CanToBasic(type))
			{
				return false;
			}
			return true;
		}

		public static bool CanToBasic(Type type)
		{
			return _basic.CanConvert(type, ConvertMode.To);
		}

		public static object ToBasic(object value)
		{
			return value == null ? null : _basic.To(value.GetType(), value);
		}

		public static bool CanFromBasic(Type type)
		{
			return _basic.CanConvert(type, ConvertMode.From);
		}

		public static object FromBasic(Type type, object value)
		{
			return _basic.From(type, value);
		}

		/// <summary>
		/// Converts straight through the basic converter, without the collection, object or
		/// MetaType handling of Parse.
		/// </summary>
		public static T ParseValue<T>(AJSValue value)
		{
			return (T)_basic.FromAJS(typeof(T), value);
		}

		#endregion

		#region IModelParser

		public void ParseModel(object obj, List<string> propertyPath, AJSValue propertyValue, string objectName = null, INotifyingEntity host = null)
		{
			if (obj == null || propertyValue == null || propertyValue.IsNull)
			{
				return;
			}
			// With a path, the member's type is known only at the end of the walk, so parsing is
			// deferred into a lambda that SetAtPath calls with that type.
			if (propertyPath != null && propertyPath.Count > 0)
			{
				SetAtPath(obj, propertyPath, 0, type => Parse(type, propertyValue));
				return;
			}
			// Without a path, every property the value carries is set on obj itself.
			Populate(obj, propertyValue);
		}

		public void SetProperty<TEntity, TValue>(TEntity entity, Expression<Func<TEntity, TValue>> propertyExpression,
			TValue value, List<string> innerPropertyPath = null) where TEntity : INotifyingEntity
		{
			string name;
			object owner = Owner(entity, propertyExpression, out name);
			// The value is assigned as given; the member type that SetAtPath passes in is ignored,
			// and missing objects on the way are created.
			SetAtPath(owner, Path(name, innerPropertyPath), 0, type => value);
		}

		public void ParseProperty<TEntity, TValue>(TEntity entity, Expression<Func<TEntity, TValue>> propertyExpression,
			AJSValue propertyValue, List<string> innerPropertyPath = null) where TEntity : INotifyingEntity
		{
			string name;
			object owner = Owner(entity, propertyExpression, out name);
			List<string> path = Path(name, innerPropertyPath);
			// A model already in place takes the new state in place, so that what is bound to it
			// and to its parts hears of each change.
			string last = path[path.Count - 1];
			// Starting from owner's member named by the first step, the remaining steps are
			// walked, so holder ends as the object that holds last. With a one-step path, holder
			// is owner itself.
			object holder = Navigate(owner, path.GetRange(1, path.Count - 1), ref name);
			// A dictionary holder is never merged into here, so an item under it is always parsed
			// anew and set through SetAtPath.
			object current = holder is IDictionary ? null : GetMember(holder, last);
			if (Merge(current, propertyValue))
			{
				// Old and new are the same object here, so NotifyMember raises a property change
				// and [AlsoNotify] but no whole-dictionary event; Merge has already reported the
				// inner changes.
				NotifyMember(holder, Property(holder, last), current, current);
				return;
			}
			// This also covers a null holder on the way, which SetAtPath creates when its type is
			// a concrete class.
			SetAtPath(owner, path, 0, type => Parse(type, propertyValue));
		}

		/// <summary>
		/// Gives a model object the state of value in place (false when it can't: no object, or
		/// value is of another type): the properties that value holds and that change, dictionaries
		/// item by item, models in them and in properties merged in turn.
		/// </summary>
		private bool Merge(object current, AJSValue value)
		{
			// Only an existing model of exactly the type that value resolves to, after MetaType,
			// is merged. A MetaType naming another subclass returns false, so the caller replaces
			// the object.
			if (current == null || value == null || !value.IsObject || !IsObject(current, null)
				|| ActualType(current.GetType(), value) != current.GetType())
			{
				return false;
			}
			// Only keys present in value are visited; properties it lacks keep their current
			// values.
			foreach (KeyValuePair<PropertyInfo, string> held in Held(current, value))
			{
				PropertyInfo property = held.Key;
				string key = held.Value;
				object old = property.GetValue(current, null);
				var dictionary = old as IDictionary;
				// A dictionary meeting an object value is updated item by item rather than
				// replaced, so the objects inside it are kept where they merge.
				if (dictionary != null && value[key] != null && value[key].IsObject)
				{
					Type itemType = DictionaryTypes(dictionary)[1];
					var names = new List<string>(value[key].GetPropertyNames());
					// Keys missing from value are removed first. ToList copies them because
					// SetItem removes from the dictionary being enumerated. Keys are compared by
					// their string form, so an int key 5 matches the name "5".
					foreach (object gone in dictionary.Keys.Cast<object>().Where(k => !names.Contains(k.ToString())).ToList())
					{
						SetItem(dictionary, gone.ToString(), null, current, property.Name);
					}
					foreach (string name in names)
					{
						// An existing item that merges in place is kept; otherwise a new one is
						// parsed and stored, raising ItemAdded or ItemUpdated on current's
						// property.
						if (!Merge(GetMember(dictionary, name), value[key][name]))
						{
							SetItem(dictionary, name, ParseItem(itemType, name, value[key][name]), current, property.Name);
						}
					}
					// Passing old as both old and new makes NotifyMember skip the whole-dictionary
					// event after the per-item ones.
					NotifyMember(current, property, old, old);
				}
				else if (Merge(old, value[key]))
				{
					NotifyMember(current, property, old, old);
				}
				else
				{
					// Other values are parsed fresh, and SetMember runs only when the result
					// differs, so unchanged values raise no events. Lists count as the same when
					// their items are equal in order, as with [1,2] against a new [1,2].
					object parsed = Parse(property.PropertyType, value[key]);
					if (!Same(old, parsed))
					{
						SetMember(current, property.Name, parsed);
					}
				}
			}
			return true;
		}

		public void ClearDictionary<TEntity, TKey, TValue>(TEntity entity,
			Expression<Func<TEntity, Dictionary<TKey, TValue>>> dictionaryExpression,
			List<string> innerPropertyPath = null) where TEntity : INotifyingEntity
		{
			string name;
			// The inner path leads from the expression's member to the dictionary, and name ends
			// as the dictionary's property name on that holder.
			object owner = Navigate(Owner(entity, dictionaryExpression, out name), innerPropertyPath, ref name);
			var dictionary = GetMember(owner, name) as IDictionary;
			if (dictionary == null)
			{
				return;
			}
			dictionary.Clear();
			// One Cleared event follows the emptying, not one event per item.
			NotifyDictionary(owner, name, DictionaryEvent.Cleared, null, dictionary);
		}

		public void RemoveAll<TEntity, TKey, TValue>(TEntity entity,
			Expression<Func<TEntity, Dictionary<TKey, TValue>>> dictionaryExpression,
			Predicate<KeyValuePair<TKey, TValue>> predicate,
			List<string> innerPropertyPath = null) where TEntity : INotifyingEntity
		{
			string name;
			object owner = Navigate(Owner(entity, dictionaryExpression, out name), innerPropertyPath, ref name);
			// Anything that is not a Dictionary<TKey, TValue>, null included, makes the call do
			// nothing.
			var dictionary = GetMember(owner, name) as Dictionary<TKey, TValue>;
			if (dictionary == null)
			{
				return;
			}
			// Matches are copied with ToList before removal, since removing while enumerating the
			// dictionary would throw. Each removal raises its own ItemRemoved event.
			foreach (KeyValuePair<TKey, TValue> pair in dictionary.Where(p => predicate(p)).ToList())
			{
				dictionary.Remove(pair.Key);
				NotifyDictionary(owner, name, DictionaryEvent.ItemRemoved, pair.Key, pair.Value);
			}
		}

		public void FillDictionary<TEntity, TKey, TValue>(TEntity entity,
			Expression<Func<TEntity, Dictionary<TKey, TValue>>> dictionaryExpression,
			Dictionary<TKey, TValue> sourceDictionary) where TEntity : INotifyingEntity
		{
			string name;
			object owner = Owner(entity, dictionaryExpression, out name);
			var dictionary = GetMember(owner, name) as Dictionary<TKey, TValue>;
			// There is no inner path here: the dictionary is a direct member of the owner, and it
			// is created and assigned, with its property events, when missing.
			if (dictionary == null)
			{
				dictionary = new Dictionary<TKey, TValue>();
				SetMember(owner, name, dictionary);
			}
			// The same instance is emptied and refilled, a null source leaves it empty, and one
			// Updated event reports the whole fill.
			dictionary.Clear();
			if (sourceDictionary != null)
			{
				foreach (KeyValuePair<TKey, TValue> pair in sourceDictionary)
				{
					dictionary[pair.Key] = pair.Value;
				}
			}
			NotifyDictionary(owner, name, DictionaryEvent.Updated, null, dictionary);
		}

		public T Parse<T>(AJSValue propertyValue)
		{
			object result = Parse(typeof(T), propertyValue);
			return result == null ? default(T) : (T)result;
		}

		public void ParseDef<T>(T def, AJSValue propertyValue) where T : INotifyingEntity, IBaseDefinition
		{
			ParseModel(def, null, propertyValue);
		}

		public object Parse(Type type, AJSValue value)
		{
			if (value == null || value.IsNull)
			{
				// Null input gives the default of a non-nullable value type (0 for int) and null
				// for everything else, Nullable<T> included.
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			}
			Type underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null)
			{
				type = underlying;
			}
			if (type == typeof(object))
			{
				// For object, the script value itself is returned, unconverted.
				return value;
			}
			// Basic types are checked before collections, so a type the converter knows is never
			// built item by item.
			if (_basic.CanConvert(type, ConvertMode.From))
			{
				return _basic.FromAJS(type, value);
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				List<AJSValue> items = Items(value);
				Array array = Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					array.SetValue(Parse(elementType, items[i]), i);
				}
				return array;
			}
			if (type.IsGenericType && typeof(IDictionary).IsAssignableFrom(type))
			{
				Type[] args = type.GetGenericArguments();
				var dictionary = (IDictionary)Activator.CreateInstance(type);
				foreach (string key in value.GetPropertyNames())
				{
					// Keys are converted from property names by Key, and each item goes through
					// ParseItem so its [StateId] can take the key.
					dictionary[Key(args[0], key)] = ParseItem(args[1], key, value[key]);
				}
				return dictionary;
			}
			if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
			{
				Type elementType = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (AJSValue item in Items(value))
				{
					list.Add(Parse(elementType, item));
				}
				return list;
			}
			// A non-object value for a type that is neither basic nor a collection is still handed
			// to the converter.
			if (!value.IsObject)
			{
				return _basic.FromAJS(type, value);
			}
			// The value's MetaType may pick a subclass of type, which is built and then filled.
			object obj = Create(ActualType(type, value));
			Populate(obj, value);
			return obj;
		}

		#endregion

		#region building

		private static List<AJSValue> Items(AJSValue value)
		{
			// When ToList gives null, or gives an empty list for an object value, the items are
			// read from the value's properties in the order GetPropertyNames returns them.
			List<AJSValue> items = value.ToList();
			if (items != null && (items.Count > 0 || !value.IsObject))
			{
				return items;
			}
			// An object keyed by index stands for an array too.
			return value.GetPropertyNames().Select(n => value[n]).ToList();
		}

		/// <summary>
		/// A dictionary item: its [StateId] property, if any, takes the item's key.
		/// </summary>
		private object ParseItem(Type type, string key, AJSValue value)
		{
			object item = Parse(type, value);
			SetStateId(item, key);
			return item;
		}

		/// <summary>
		/// An item's [StateId] property that its data left unset takes the item's dictionary key.
		/// </summary>
		private static void SetStateId(object item, string key)
		{
			if (item == null || !IsObject(item, null))
			{
				return;
			}
			// Only the first writable property marked [StateId] takes the key.
			PropertyInfo stateId = item.GetType().GetProperties()
				.FirstOrDefault(p => p.CanWrite && Attribute.IsDefined(p, typeof(StateIdAttribute)));
			if (stateId == null)
			{
				return;
			}
			object current = stateId.GetValue(item, null);
			// Unset means the type's default, null for references and 0 for int, so an id already
			// filled from data is kept.
			object unset = stateId.PropertyType.IsValueType ? Activator.CreateInstance(stateId.PropertyType) : null;
			if (Equals(current, unset))
			{
				stateId.SetValue(item, Key(stateId.PropertyType, key), null);
			}
		}

		/// <summary>
		/// Strings stay as they are. Id types and int go through int.Parse, so "12" gives 12 and a
		/// non-number throws FormatException. Long uses long.Parse, and anything else goes through
		/// the converter.
		/// </summary>
		private static object Key(Type keyType, string key)
		{
			if (keyType == typeof(string))
			{
				return key;
			}
			if (typeof(Id).IsAssignableFrom(keyType) || keyType == typeof(int))
			{
				return _basic.From(keyType, int.Parse(key));
			}
			if (keyType == typeof(long))
			{
				return long.Parse(key);
			}
			return _basic.From(keyType, key);
		}

		private Type ActualType(Type type, AJSValue value)
		{
			if (!value.HasProperty(MetaTypeField))
			{
				return type;
			}
			AJSValue meta = value[MetaTypeField];
			if (meta == null || !meta.IsString)
			{
				return type;
			}
			Type named = FindType(meta.AsString, type);
			// The named type is used only when MetaType is a string naming a concrete type
			// assignable to type; an unknown name builds type itself.
			return named != null && type.IsAssignableFrom(named) ? named : type;
		}

		private static Type FindType(string name, Type baseType)
		{
			lock (_typesByName)
			{
				Type found;
				string cacheKey = baseType.FullName + "/" + name;
				if (!_typesByName.TryGetValue(cacheKey, out found))
				{
					// Only the assembly declaring baseType is searched, by short name, and the
					// first concrete match wins when several types share it.
					found = baseType.Assembly.GetTypes()
						.FirstOrDefault(t => t.Name == name && !t.IsAbstract && baseType.IsAssignableFrom(t));
					_typesByName[cacheKey] = found;
				}
				return found;
			}
		}

		private object Create(Type type)
		{
			// A constructor taking IServiceContainer gets this parser's container; otherwise the
			// parameterless constructor is used, even a non-public one.
			ConstructorInfo withContainer = type.GetConstructor(new[] { typeof(IServiceContainer) });
			if (withContainer != null)
			{
				return withContainer.Invoke(new object[] { Container });
			}
			return Activator.CreateInstance(type, true);
		}

		/// <summary>The writable properties of obj that value holds, with their keys in value.</summary>
		private static IEnumerable<KeyValuePair<PropertyInfo, string>> Held(object obj, AJSValue value)
		{
			foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				// Indexers are skipped, and a property whose key is absent from value is left out,
				// so only present keys drive Populate and Merge.
				string key = property.CanWrite && property.GetIndexParameters().Length == 0 ? KeyOf(value, property) : null;
				if (key != null)
				{
					yield return new KeyValuePair<PropertyInfo, string>(property, key);
				}
			}
		}

		private static string KeyOf(AJSValue value, PropertyInfo property)
		{
			var serialized = (SerializedNameAttribute)Attribute.GetCustomAttribute(property, typeof(SerializedNameAttribute));
			if (serialized != null && value.HasProperty(serialized.Value))
			{
				return serialized.Value;
			}
			if (value.HasProperty(property.Name))
			{
				return property.Name;
			}
			string snake = ToSnakeCase(property.Name);
			// Returns null when none of the three forms is present.
			return value.HasProperty(snake) ? snake : null;
		}

		/// <summary>
		/// Sets each property that the value carries, with change notifications.
		/// </summary>
		private void Populate(object obj, AJSValue value)
		{
			if (!value.IsObject)
			{
				return;
			}
			foreach (KeyValuePair<PropertyInfo, string> held in Held(obj, value))
			{
				PropertyInfo property = held.Key;
				string key = held.Value;
				object parsed;
				// A property that fails to parse is logged and skipped, so one bad field does not
				// stop the others.
				try
				{
					parsed = Parse(property.PropertyType, value[key]);
				}
				catch (Exception e)
				{
					DebugLogs.D.LogError("Models", "Cant parse " + obj.GetType().Name + "." + property.Name + ": " + e.Message);
					continue;
				}
				// Every present property is set even when it is unchanged, so each raises its
				// events, unlike in Merge.
				SetMember(obj, property.Name, parsed);
			}
		}

		#endregion

		#region paths and notifications

		private static List<string> Path(string name, List<string> inner)
		{
			// Null and empty steps are dropped: name "Items" with inner ["a", "", "b"] gives
			// ["Items", "a", "b"].
			var path = new List<string> { name };
			if (inner != null)
			{
				path.AddRange(inner.Where(s => !string.IsNullOrEmpty(s)));
			}
			return path;
		}

		/// <summary>
		/// The object that the expression's last member belongs to: for e =&gt; e.A.B it is e.A.
		/// </summary>
		private static object Owner<TEntity>(TEntity entity, LambdaExpression expression, out string name)
		{
			Expression body = expression.Body;
			// A Convert node wraps the member when the lambda casts or boxes it, such as a
			// value-type property returned as object.
			if (body.NodeType == ExpressionType.Convert)
			{
				body = ((UnaryExpression)body).Operand;
			}
			// The body must be a member access; anything else throws InvalidCastException.
			var member = (MemberExpression)body;
			name = member.Member.Name;
			if (member.Expression == expression.Parameters[0])
			{
				return entity;
			}
			// For a deeper chain, the part before the last member is compiled and run against
			// entity on every call.
			return Expression.Lambda(member.Expression, expression.Parameters).Compile().DynamicInvoke(entity);
		}

		/// <summary>
		/// Walks the inner path from owner.name; gives the holder of the last step and its name.
		/// </summary>
		private object Navigate(object owner, List<string> inner, ref string name)
		{
			if (inner == null)
			{
				return owner;
			}
			foreach (string step in inner.Where(s => !string.IsNullOrEmpty(s)))
			{
				// Each step moves one member down and shifts name to the step. From owner O with
				// name "D" and steps ["a","b"], the result is O.D.a with name "b". A missing
				// member on the way returns null.
				owner = GetMember(owner, name);
				name = step;
				if (owner == null)
				{
					return null;
				}
			}
			return owner;
		}

		private static PropertyInfo Property(object owner, string name)
		{
			Type type = owner.GetType();
			// The name is looked up as given, public or not, then in its snake_case conversion, so
			// "user_id" also finds UserId.
			return type.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				?? type.GetProperty(FromSnakeCase(name), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		}

		private object GetMember(object owner, string name)
		{
			if (owner == null)
			{
				return null;
			}
			var dictionary = owner as IDictionary;
			if (dictionary != null)
			{
				// The name is converted to the dictionary's key type, and a missing key gives
				// null.
				object key = Key(DictionaryTypes(owner)[0], name);
				return dictionary.Contains(key) ? dictionary[key] : null;
			}
			PropertyInfo property = Property(owner, name);
			return property != null ? property.GetValue(owner, null) : null;
		}

		private static Type[] DictionaryTypes(object dictionary)
		{
			Type type = dictionary.GetType();
			// Walks base types to the first generic type with two arguments, read as [key, value].
			// Without one, keys are taken as string and values as object.
			while (type != null && !(type.IsGenericType && type.GetGenericArguments().Length == 2))
			{
				type = type.BaseType;
			}
			return type != null ? type.GetGenericArguments() : new[] { typeof(string), typeof(object) };
		}

		private Type MemberType(object owner, string name)
		{
			if (owner is IDictionary)
			{
				return DictionaryTypes(owner)[1];
			}
			PropertyInfo property = Property(owner, name);
			// An unknown property gives object, which SetAtPath never creates.
			return property != null ? property.PropertyType : typeof(object);
		}

		/// <summary>
		/// Sets path[index..] under owner to what make gives for the member's type; missing objects on
		/// the way are created. Every holder on the way hears that its branch changed.
		/// </summary>
		private void SetAtPath(object owner, List<string> path, int index, Func<Type, object> make,
			object holder = null, string holderName = null)
		{
			if (owner == null)
			{
				return;
			}
			string name = path[index];
			if (index == path.Count - 1)
			{
				// At the last step, make receives the member's type. A value going into a
				// dictionary passes through SetItem, so the holder one level up reports the item
				// event.
				object value = make(MemberType(owner, name));
				if (owner is IDictionary)
				{
					SetItem(owner, name, value, holder, holderName);
				}
				else
				{
					SetMember(owner, name, value);
				}
				return;
			}
			object child = GetMember(owner, name);
			if (child == null)
			{
				Type childType = MemberType(owner, name);
				// A missing child is created only for a concrete class type; otherwise the walk
				// stops and nothing is set.
				if (childType == typeof(object) || childType.IsValueType || childType.IsInterface || childType.IsAbstract)
				{
					return;
				}
				child = Create(childType);
				if (owner is IDictionary)
				{
					SetItem(owner, name, child, holder, holderName);
				}
				else
				{
					SetMember(owner, name, child);
				}
			}
			// Owner and name are passed on as the holder, so an item event one level down is
			// reported on this object's dictionary property.
			SetAtPath(child, path, index + 1, make, owner, name);
			var entity = owner as INotifyingEntity;
			if (entity != null)
			{
				// This runs after the deeper set, so branch events go from the innermost holder
				// outwards.
				Binding.OnBranchChanged(entity, name);
			}
		}

		/// <summary>
		/// Adds, replaces or (for null) removes one item, reported as an item event of the dictionary
		/// property name on its holder.
		/// </summary>
		private void SetItem(object dictionaryObject, string name, object value, object holder, string holderName)
		{
			var dictionary = (IDictionary)dictionaryObject;
			object key = Key(DictionaryTypes(dictionaryObject)[0], name);
			bool had = dictionary.Contains(key);
			if (value == null)
			{
				if (had)
				{
					object old = dictionary[key];
					dictionary.Remove(key);
					NotifyDictionary(holder, holderName, DictionaryEvent.ItemRemoved, key, old);
				}
				return;
			}
			// An unset [StateId] on the item takes its key before the item is stored.
			SetStateId(value, name);
			dictionary[key] = value;
			NotifyDictionary(holder, holderName, had ? DictionaryEvent.ItemUpdated : DictionaryEvent.ItemAdded, key, value);
			// Removals return earlier, so [AlsoNotify] on the dictionary property runs only for
			// adds and updates.
			NotifyAlso(holder, holder != null && holderName != null ? Property(holder, holderName) : null);
		}

		/// <summary>
		/// Sets a property and reports it as a property change (and, for a dictionary or list, as a
		/// whole-collection change).
		/// </summary>
		private void SetMember(object owner, string name, object value)
		{
			PropertyInfo property = Property(owner, name);
			if (property == null || !property.CanWrite)
			{
				// Unknown or read-only names are ignored without any event.
				return;
			}
			object old = property.GetValue(owner, null);
			property.SetValue(owner, value, null);
			NotifyMember(owner, property, old, value);
		}

		private void NotifyMember(object owner, PropertyInfo property, object old, object value)
		{
			var entity = owner as INotifyingEntity;
			// Only INotifyingEntity owners are reported; other objects change silently.
			if (entity == null)
			{
				return;
			}
			// A dictionary merged in place (value is old) raised its items' events: no whole-dictionary one.
			if (value != old && (value is IDictionary || old is IDictionary))
			{
				NotifyDictionary(owner, property.Name, value == null ? DictionaryEvent.Nulled : DictionaryEvent.Updated, null, value);
			}
			else if (value is IList)
			{
				// A list raises a list event besides the property event even when the same
				// instance is set again.
				Binding.OnListChanged(entity, property.Name, (IList)value);
			}
			Binding.OnPropertyChanged(entity, property.Name, old, value);
			NotifyAlso(owner, property);
		}

		private static bool Same(object old, object value)
		{
			var oldList = old as IList;
			var list = value as IList;
			return Equals(old, value) || (oldList != null && list != null && oldList.Cast<object>().SequenceEqual(list.Cast<object>()));
		}

		/// <summary>Reports the properties that a property's [AlsoNotify] names as changed with it.</summary>
		private void NotifyAlso(object owner, PropertyInfo property)
		{
			var entity = owner as INotifyingEntity;
			var also = property != null ? (AlsoNotifyAttribute)Attribute.GetCustomAttribute(property, typeof(AlsoNotifyAttribute)) : null;
			if (entity == null || also == null)
			{
				return;
			}
			foreach (string other in also.PropertyNames)
			{
				PropertyInfo otherProperty = Property(owner, other);
				object current = otherProperty != null ? otherProperty.GetValue(owner, null) : null;
				// Each named property is reported with a null old value and its current value as
				// new; a name matching no property reports null.
				Binding.OnPropertyChanged(entity, other, null, current);
			}
		}

		private void NotifyDictionary(object owner, string name, DictionaryEvent @event, object key, object item)
		{
			var entity = owner as INotifyingEntity;
			if (entity != null && name != null)
			{
				// A null property name, as for an item set without a known holder, raises nothing.
				Binding.OnDictionaryChanged(entity, name, @event, key, item);
			}
		}

		private IModelBindingService Binding
		{
			// Resolved from the container on every use rather than kept.
			get { return Container.Use<IModelBindingService>(); }
		}

		#endregion
	}
}
