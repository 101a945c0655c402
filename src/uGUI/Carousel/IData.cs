namespace uGUI.Carousel
{
    /// <summary>
    /// Data of one carousel item (a chat message, ...).
    /// </summary>
    public interface IData
    {
    }
}
