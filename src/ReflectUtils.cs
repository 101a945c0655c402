/*
 * Reflection helpers backed by static caches per type: base-type chains, reference-type instance
 * fields, derived types, and all types of one assembly. GetAllFieldValues uses GetAllBaseTypes and
 * GetRefs to list the objects an instance's fields point to, including the class-typed elements of
 * enumerable fields; the memory profiler walks these as child nodes. The other helpers null out
 * reference fields, produce default values, read properties without throwing, and extract the
 * member from a lambda.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UWP;

public static class ReflectUtils
{
    private const BindingFlags InstanceFieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private static readonly Dictionary<Type, List<Type>> _derivedTypes = new Dictionary<Type, List<Type>>();
    private static List<Type> _types;
    public static int count;
    /// <summary>
    /// Keyed by type. GetFields without DeclaredOnly does not return a base type's private fields,
    /// so callers walk the whole base chain.
    /// </summary>
    public static readonly Dictionary<Type, List<FieldInfo>> _fieldsCache = new Dictionary<Type, List<FieldInfo>>();

    private static readonly Dictionary<Type, List<Type>> _baseTypeCahe = new Dictionary<Type, List<Type>>();


    /// <summary>
    /// Sets every class-typed instance field along the type chain to null; a null obj does nothing.
    /// </summary>
    public static void Null(object obj)
{
    if (obj == null) return;
    
    var types = GetAllBaseTypes(obj.GetType());
    
    var fields = types.SelectMany(a => a.GetFields(InstanceFieldFlags)
        .Where(b => 
        {
            return UWPWrapper.IsClass(b.FieldType);
        }).Distinct());

    foreach (var fieldInfo in fields)
    {
        fieldInfo.SetValue(obj, null);
    }
}
    
    static public object GetDefaultValue(Type t)
    {
        if (UWPWrapper.IsValueType(t))
        {
            // Example: typeof(int) gives a boxed 0; reference types give null.
            return Activator.CreateInstance(t);   
        }
        
        return null;
    }
 
    static public object TryGetPropertyValue(object obj, PropertyInfo propertyInfo)
    {
        if (obj == null)
        {
            throw new ArgumentNullException("obj");
        }
 
        if (propertyInfo == null)
        {
            throw new ArgumentNullException("propertyInfo");
        }
 
        try
        {
            return propertyInfo.GetValue(obj, null);
        }
        catch (Exception ex)
        {
            // A getter that throws is logged and replaced by the default value of the property
            // type, so the caller always gets a value.
            DebugLogs.D.Log("Models",  $"Error while getting value for property: {propertyInfo.Name} ---------------- {ex}" );
            
            return GetDefaultValue(propertyInfo.PropertyType);
        }
    }

    public static List<Type> GetAllTypes()
    {
        // The type list is loaded on the first call and reused afterwards.
        return _types ?? (_types = UWPWrapper.GetCallingAssembly().GetTypes().ToList());
    }

    public static List<object> GetRefs(object obj, Type type)
    {
        if (!_fieldsCache.ContainsKey(type))
        {
            _fieldsCache[type] = type
                .GetFields(InstanceFieldFlags)
                .Where(a => UWPWrapper.IsClass(a.FieldType))
                .ToList();
        }

        var objs = new List<object>();

        var attributes = _fieldsCache[type]
            .Select(a => a.GetValue(obj))
            .Where(a => a != null)
            .ToList();

        foreach (var field in attributes)
        {
            // Transform values, and values whose ToString gives "null" unless they are AJSValue,
            // are skipped entirely.
            if (field.GetType() == typeof(UnityEngine.Transform)
                || (!(field is AJSValue) && field.ToString() == "null"))
                continue;

            // An enumerable field adds its non-null class-typed elements, and the collection
            // itself is still added after them.
            if (field != null && field is IEnumerable)
            {
                foreach (var element in (IEnumerable) field)
                {
                    if (element != null && UWPWrapper.IsClass(element.GetType()))
                    {
                        objs.Add(element);
                    }
                }
            }

            objs.Add(field);
        }

        return objs;
    }

    public static List<object> GetAllFieldValues(object obj)
    {
        var baseTypes = obj.GetType().GetAllBaseTypes();
        // Fields that appear in several levels of the chain repeat the same values, and Distinct
        // removes the duplicates.
        var enumerable = baseTypes.SelectMany(a => GetRefs(obj, a)).Distinct();
        return enumerable.ToList();
    }

    /// <summary>
    /// Returns the cached list itself, ordered from the type up through each base type.
    /// </summary>
    public static List<Type> GetAllBaseTypes(this Type type)
    {
        if (!_baseTypeCahe.ContainsKey(type))
        {
            List<Type> r = new List<Type>();
            _baseTypeCahe[type] = r;

            Type baseOne = type;
            while (baseOne != null)
            {
                r.Add(baseOne);
                baseOne = UWPWrapper.BaseType(baseOne);
            }
        }

        return _baseTypeCahe[type];
    }

    /// <summary>
    /// Examples: x =&gt; x.Name yields the property; x =&gt; (object)x.Id, a Convert node around a
    /// member, yields Id; x =&gt; x.Run() yields the method.
    /// </summary>
    public static MemberInfo GetMemberInfo(this Expression expression)
    {
        if (expression == null)
        {
            throw new ArgumentNullException("expression");
        }

        if (!(expression is LambdaExpression))
        {
            throw new ArgumentException("Expression should be lambda");
        }

        var lambdaExpression = (LambdaExpression) expression;

        if (lambdaExpression.Body is UnaryExpression)
        {
            var unaryExpression = (UnaryExpression) lambdaExpression.Body;

            var memberExpression = unaryExpression.Operand as MemberExpression;

            if (memberExpression == null)
            {
                throw new ArgumentException("Expression body should be leaf unary member");
            }

            return memberExpression.Member;
        }

        if (lambdaExpression.Body is MethodCallExpression)
        {
            var methodCallExpression = (MethodCallExpression) lambdaExpression.Body;

            return methodCallExpression.Method;
        }

        if (lambdaExpression.Body is MemberExpression)
        {
            var memberExpression = (MemberExpression) lambdaExpression.Body;

            return memberExpression.Member;
        }

        throw new ArgumentException(
            "Expression body should be a leaf UnaryExpression, MethodCallExpression or MemberExpression");
    }
    
/// <summary>
/// Lists every type from GetAllTypes that is assignable to the given type, leaving the type itself
/// out, and caches the result per type. For an interface this includes the types that implement it.
/// </summary>
public static List<Type> GetDerivedTypes(Type type)
{
    List<Type> t = null;

    if (!_derivedTypes.TryGetValue(type, out t))
    {
        t = GetAllTypes().Where(p => type.IsAssignableFrom(p) && type != p).ToList();
    
        _derivedTypes.Add(type, t);   
    }

    return t;
}
}
