/// <summary>
/// Интерфейс для приостановки текущей view модели.
/// </summary>
public interface ISuspendableScreenMediator
{
    /// <summary>
    /// метод вызываемый для возобновления вью модели.
    /// </summary>
    void OnResume();
    /// <summary>
    /// метод вызываемый для приостановки вью модели.
    /// </summary>
    void OnSuspend();
}
