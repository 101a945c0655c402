/// <summary>
/// Offer status read from the JSON strings given by JsonValue.
/// </summary>
public enum OfferStatus
{
    /// <summary>
    /// Офер создан, но еще не доступен для выполнения.
    /// </summary>
    [JsonValue("created")]
    Created,
    /// <summary>
    /// Офер доступен для выполнения, но не всеми игроками (ограничение по лимитам).
    /// </summary>
    [JsonValue("accepted")]
    Accepted,
    
    /// <summary>
    /// Офер доступен для выполнения всем (без ограничений).
    /// </summary>
    [JsonValue("done")]
    Done,
    
    /// <summary>
    /// Офер завершен (срок истек).
    /// </summary>
    [JsonValue("finished")]
    Finished
}
