/// <summary>
/// Предоставляет имя игрока, на основе данных социальных сетей (Game Center и Facebook)
/// </summary>
public interface IPlayerNameProvider : IServiceBase {
    /// <summary>
    /// Обновляет имя игрока, на основе данных, взятых из социальных сетей
    /// </summary>
    void UpdatePlayerName();

    /// <summary>
    /// Метод вызывается однократно, после успешной аутентификации в Facebook
    /// </summary>
    /// <param name="userName">Имя пользователя из Facebook</param>
    void OnAuthenticatedInFacebook(string userName);

    /// <summary>
    /// Метод вызывается однократно, после успешной аутентификации в Game Center
    /// </summary>
    /// <param name="userName">Имя пользователя из Game Center</param>
    void OnAuthenticatedInGc(string userName);
}
