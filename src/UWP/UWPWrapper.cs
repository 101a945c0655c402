/*
 * Thin static pass-throughs to .NET reflection, culture, string and stack-trace APIs, plus one
 * Unity call and one store call. Most are extension methods on Type, Delegate, arrays and strings,
 * so callers use method syntax such as type.IsEnum(). Each member forwards straight to the
 * framework call it wraps. The exceptions are GetId, which uses one shared ObjectIDGenerator for
 * the life of the process, and AdvertisingId, a public field that any caller may overwrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;


namespace UWP
{
    public static class UWPWrapper
    {
        public static string AdvertisingId = "NOT_UWP_IMPLEMENTATION";
        /// <summary>
        /// Shared by every GetId call; it maps each object instance to a number and hands back that
        /// same number for that same instance.
        /// </summary>
        static readonly ObjectIDGenerator Gen = new ObjectIDGenerator();

        public static StringComparison InvariantCultureIgnoreCase
        {
            get { return StringComparison.InvariantCultureIgnoreCase; }
        }

        public static int CompareStrings(string strA, string strB)
        {
            // Culture-aware comparison using the invariant culture, case-sensitive; the result is
            // negative, zero or positive, as with string.Compare.
            return string.Compare(strA, strB, System.StringComparison.InvariantCulture);
        }

        public static System.Globalization.CultureInfo GetCultureInfo(string param)
        {
            return System.Globalization.CultureInfo.GetCultureInfo(param);
        }
        public static bool CheckCulture(this string name, string comp)
        {
            // True only when comp occurs at index 0, i.e. name starts with comp; an empty comp
            // matches any name, since IndexOf returns 0 for it.
            return name.IndexOf(comp, StringComparison.InvariantCulture) == 0;
        }

        public static System.Globalization.UnicodeCategory GetUnicodeCharCategory(char c)
        {
            return char.GetUnicodeCategory(c);
        }

        public static string GetStackTrace()
        {
            return new System.Diagnostics.StackTrace().ToString();
        }

        public static Assembly LoadAssembly(string name)
        {
            return Assembly.Load(name);
        }

        public static TOutput[] ConvertAll<TInput, TOutput>(this TInput[] _this, Converter<TInput, TOutput> converter)
        {
            return Array.ConvertAll(_this, converter);
        }

        public static MethodInfo Method(this System.Delegate handler)
        {
            return handler.Method;
        }

        public static bool IsDefined(this System.Type member, System.Type attr)
        {
            return System.Attribute.IsDefined(member, attr);
        }

        public static bool IsDefined<T>(this System.Type member)
        {
            return System.Attribute.IsDefined(member, typeof(T));
        }

        public static bool IsDefined(this Type member, FieldInfo attr)
        {
            // In this and the next two overloads the roles flip: the check is whether the field,
            // property or member attr carries an attribute of the type member.
            return Attribute.IsDefined(attr, member);
        }

        public static bool IsDefined(this Type member, PropertyInfo attr)
        {
            return Attribute.IsDefined(attr, member);
        }

        public static bool IsDefined(this Type member, MemberInfo attr)
        {
            return Attribute.IsDefined(attr, member);
        }

        public static bool IsEnum(this System.Type member)
        {
            return member.IsEnum;
        }

        public static bool IsAbstract(this System.Type member)
        {
            return member.IsAbstract;
        }

        public static bool IsGenericType(this System.Type member)
        {
            return member.IsGenericType;
        }

        public static bool IsValueType(this System.Type member)
        {
            return member.IsValueType;
        }

        public static System.Delegate CreateDelegate(this System.Type type, object firstArgument, MethodInfo method)
        {
            return Delegate.CreateDelegate(type, firstArgument, method);
        }

        public static bool IsClass(this System.Type info)
        {
            return info.IsClass;
        }

        public static bool IsInterface(this System.Type member)
        {
            return member.IsInterface;
        }

        public static bool ContainsGenericParameters(this System.Type member)
        {
            return member.ContainsGenericParameters;
        }

        public static System.Type BaseType(this System.Type type)
        {
            return type.BaseType;
        }

        public static System.Type Info(this System.Type _this)
        {
            // Returns the same Type unchanged, so a chained .Info() call adds nothing.
            return _this;
        }

        public static IEnumerable<Attribute> GetCustomAttributes(Type element, bool inherit = false)
        {
            // Static rather than an extension, and inherit defaults to false here.
            return Attribute.GetCustomAttributes(element, inherit);
        }

        public static Assembly GetCallingAssembly()
        {
            // Reports the assembly of whichever method called this wrapper.
            return Assembly.GetCallingAssembly();
        }


        public static T GetAttribute<T>(this ICustomAttributeProvider attributeProvider) where T : Attribute
        {
            // Searches inherited attributes too and returns the first one of type T, or null when
            // none matches.
            return attributeProvider.GetCustomAttributes(true).OfType<T>().FirstOrDefault();
        }
        public static bool HasAttribute<T>(this ICustomAttributeProvider attributeProvider) where T : Attribute
        {
            // Same inherited search as GetAttribute, but only reports whether any match exists.
            return attributeProvider.GetCustomAttributes(true).Any(p => p is T);
        }
        /// <summary>
        /// Returns the attributes of type that are of type attr, searching ancestors when interit is true.
        /// </summary>
        public static IEnumerable<Attribute> GetCustomAttributes(this System.Type type, System.Type attr, bool interit)
        {
            return Attribute.GetCustomAttributes(type, attr, interit);
        }

        public static System.Globalization.CultureInfo GetCurrentCulture()
        {
            // Reads the culture of the calling thread only, and SetCurrentCulture below changes
            // only that thread; other threads keep their own culture.
            return System.Threading.Thread.CurrentThread.CurrentCulture;

        }

        public static void SetCurrentCulture(System.Globalization.CultureInfo cultureinfo)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureinfo;
        }
        public static long GetId(this object obj)
        {
            bool firstTime;
            // Returns the existing number when obj was seen before; the firstTime flag is
            // discarded. A null obj throws ArgumentNullException.
            return Gen.GetId(obj, out firstTime);
        }

        public static bool IsCOMObject(this System.Type t)
        {
            return t.IsCOMObject;
        }

        public static void UnloadUnusedAssets(object obj = null)
        {
            DebugLogs.D.Log("UINLOADING ASSETS", "Call object : " + obj);
            // The log records which object asked; the returned AsyncOperation is dropped, so this
            // returns before unloading finishes.
            UnityEngine.Resources.UnloadUnusedAssets();
        }

        public static void ReviewApp()
        {
            GALVENO.WSANative.Social.WSANativeSocial.ShowAppStoreReviewPage("YOUR_STORE_APP_ID");
        }
    }

}
