/// <summary>
/// Generic receiver given data of type T, whose parameter is named texture.
/// </summary>
public interface IDataReceiver<T>
{
    void OnDataReceive(T texture);
}
