/*
 * Collects disposables and disposes them together in the order they were added, then empties
 * itself so that a second Dispose does nothing. Add returns its argument, so creating and
 * registering can be one expression. Remove drops an item without disposing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class DisposeMap : IDisposable
{
    private readonly List<IDisposable> _disposeList = new List<IDisposable>();

    public void Dispose()
    {
        _disposeList.ForEach(a => a.Dispose());
        _disposeList.Clear();
    }

    public T Add<T>(T disposable) where T : IDisposable
    {
        _disposeList.Add(disposable);
        return disposable;
    }

    public void AddRange<T>(IEnumerable<T> disposable) where T : IDisposable
    {
        _disposeList.AddRange(disposable.Cast<IDisposable>());
    }

    public T Remove<T>(T disposable) where T : IDisposable
    {
        _disposeList.Remove(disposable);
        return disposable;
    }
}
