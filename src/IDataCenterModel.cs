/// <summary>
/// A sub-model of the DataCenter; DataCenter clears each one when the session resets.
/// </summary>
public interface IDataCenterModel
{
    void Clear();
}
