namespace uGUI.Carousel
{
    /// <summary>
    /// A carousel cell or its view model that is reused: setting Data shows another item.
    /// </summary>
    public interface IReinitable
    {
        IData Data { get; set; }
    }
}
