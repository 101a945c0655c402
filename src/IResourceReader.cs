/*
 * Disposable reader that reads a path using the callback and converter delegate types from
 * ResourceReaderStub.
 */
using System;
using Object = UnityEngine.Object;

public interface IResourceReader : IDisposable
{
    void Read(string path, ResourceReaderStub.Callback callback, ResourceReaderStub.Converter converter);
}
