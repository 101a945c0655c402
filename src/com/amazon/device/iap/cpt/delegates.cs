/*
 * Amazon in-app purchase callback types, one per response: user data, product data and purchase
 * updates.
 */
namespace com.amazon.device.iap.cpt
{
	public delegate void GetUserDataResponseDelegate( GetUserDataResponse eventName );
	public delegate void	GetProductDataResponseDelegate( GetProductDataResponse eventName );
	public delegate void		GetPurchaseUpdatesResponseDelegate( GetPurchaseUpdatesResponse eventName );
}
