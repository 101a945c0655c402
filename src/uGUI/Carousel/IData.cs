namespace uGUI.Carousel
{
    /// <summary>
    /// An item shown by a carousel (list) cell; the cell receives it through IReinitable.Data.
    /// </summary>
    public interface IData
    {
    }
}
