/*
 * Carousel cell that is bound to an item of T, can be cleared, and is checked for visibility
 * within bounds.
 */
using UnityEngine;

public interface ICarouselItem<T>
{
    void SetItem(T item, bool isOptimizationCall = false);

    void Clear();

    bool IsVisible(Bounds inBounds, Transform relativeTo);
}
