namespace Assets.Scripts.Infrastracture.Services
{
    /// <summary>
    /// Reply to accepting an offer, passed with the offer to OnAcceptOfferRecieved; its listeners
    /// read only the offer.
    /// </summary>
    public class AcceptOfferResponse
    {
    }
}
