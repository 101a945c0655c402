using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Интерфейс для работы с социальными сетями
/// </summary>
public interface ISocialReceiver
{
    /// <summary>
    /// Action that will be called after tryng to login in facebook or gc
    /// </summary>
    Action<bool, bool> OnAuthenticatePlayerComplete { get; set; }

    /// <summary>
    /// Событие, вызываемое по загрузке друзей
    /// </summary>
    Action<List<IUserProfile>> OnFriendsLoaded { get; set; }

    /// <summary>
    /// Событие, вызываемое по получению баланса
    /// </summary>
    Action<CurrencyVO> OnCurrencyLoaded { get; set; }

    /// <summary>
    /// Событие, вызываемое по покупке валюты
    /// </summary>
    Action<string> OnPurchaseCallback { get; set; }

    /// <summary>
    /// Action that will be called after login data request by C++
    /// </summary>
    Action<LoginData> OnLoginDataRecieved { get; set; }

    /// <summary>
    /// вызывается по получению сырой инфы о друзьях с бэка
    /// </summary>
    void OnFriendsReceived( string _stringImplementationOfFriendsArray );

    /// <summary>
    /// Takes profiles that are already parsed, while OnFriendsReceived takes a raw string.
    /// </summary>
    void InvokeFriendsLoaded( List<IUserProfile> _profiles );

    /// <summary>
    /// вызывается по завершения аутентификации
    /// </summary>
    void OnAuthenticationComplete( string _result );

    /// <summary>
    /// Парсинг друзей
    /// </summary>
    /// <param name="_inputString">Список юсеров из социальной сети</param>
    void ParseFriends( string _inputString );
}
