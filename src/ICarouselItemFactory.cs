/*
 * Factory that creates a carousel item under a parent object, optionally from a given prefab.
 */
using UnityEngine;

public interface ICarouselItemFactory<T>
{
    ICarouselItem<T> CreateElementMediator(GameObject parent, T item, GameObject pref = null);
}
