namespace Assets.Scripts.Events
{
    /// <summary>
    /// Нажат попап с драконом
    /// </summary>
    public class DragonPopupClicked : IEvent
	{
        public string DragonTypeId { get; private set; }

        /// <summary>
        /// DragonTypeId is kept as given, including null.
        /// </summary>
        public DragonPopupClicked(string dragonTypeId)
        {
            DragonTypeId = dragonTypeId;
        }
    }

    /// <summary>
    /// Ивент для бука драконов, что нажат попап с драконом
    /// </summary>
    public class DragonListPageContentPopupClicked : DragonPopupClicked
    {
        /// <summary>
        /// Subtype for the dragon book, so listeners can tell its popup clicks apart from others.
        /// </summary>
        public DragonListPageContentPopupClicked(string dragonTypeId) : base(dragonTypeId) { }
    }
}
