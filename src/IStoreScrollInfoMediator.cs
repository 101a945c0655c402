/// <summary>
/// Интерфейс к mediator'у информационной панели темы магазина.
/// </summary>
public interface IStoreScrollInfoMediator 
{
    /// <summary>
    /// Лейбл кнопки действия с товаром - "Покупка"/"Выбор".
    /// </summary>
    UILabel SelectButtonLabel { get; }
}
