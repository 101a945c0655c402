/*
 * Turns an element type, or its integer id cast to ElementType, into a locale key made of the
 * lowercase enum name plus "_element_name", and resolves that key through Locale.Instance.
 */
using System;
using UnityEngine;

public class ElementsInfo {
  public static string GetLocaleKeyByElementType(ElementType _type) {
    return _type.ToString().ToLower() + "_element_name";
  }

  public static string GetLocaleKeyByElementId(int _id) {
    return GetLocaleKeyByElementType((ElementType)_id);
  }

  public static string GetLocaleStringByElementType(ElementType _type) {
    return Locale.Instance.GetString(GetLocaleKeyByElementType(_type));
  }

  public static string GetLocaleStringByElementId(int _id) {
    return GetLocaleStringByElementType((ElementType)_id);
  }  
}
