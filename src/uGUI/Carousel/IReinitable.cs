namespace uGUI.Carousel
{
    /// <summary>
    /// A carousel item that is reused for other data: setting Data initialises it again.
    /// </summary>
    public interface IReinitable
    {
        IData Data { get; set; }
    }
}
