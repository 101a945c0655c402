/*
 * Runs one in-app purchase at a time and reports its end through OnFinished. Buy marks a type id
 * busy, hooks the purchase service's succeed and complete events, flags payment in progress and
 * starts the purchase. Success clears the busy state and fires OnFinished. Completion unhooks both
 * handlers and fires OnFinished only when no success came first.
 */
using System;
using Garsatia.Core;
using Garsatia.Core.Config;

public class BuyWealth : ServiceBase, IBuyWealth
{
	private bool _hasFail = false;
	public event Action<IBuyWealth> OnFinished;
	
	private string _lastTypeId = string.Empty;

	public void Buy(string typeId, PricepointVO pricepoint = null)
	{
		// A non-empty _lastTypeId means a purchase is still running, so a second Buy is logged and
		// dropped.
		if (_lastTypeId != string.Empty)
		{
			DebugLogs.D.LogWarning("Common", string.Format("Busy with buying '{0}'", _lastTypeId));
			return;
		}
		
		// The purchase counts as failed until the succeed event clears this, which lets
		// OnPurchaseFinished tell the two outcomes apart.
		_hasFail = true;
		
		_lastTypeId = typeId; 	

		Container.Use<IInAppPurchase>().mOnOperationComplete -= OnPurchaseFinished;
		Container.Use<IInAppPurchase>().mOnOperationComplete += OnPurchaseFinished;
		
		Container.Use<IInAppPurchase>().mOnOperationSucceed -= OnPuschaseSuscceed;
		Container.Use<IInAppPurchase>().mOnOperationSucceed += OnPuschaseSuscceed;

		ProductsTableDefinition productsTable = Use<IDataCenter>().Definitions.ProductsTable;
		
		Container.Use<IConfig>().PaymentInProgress = true;
		Container.Use<IInAppPurchase>().Buy(productsTable[_lastTypeId], pricepoint);
	}

    /// <summary>
	    /// Purchased Succeedede changes state!
	    /// </summary>
		private void OnPuschaseSuscceed(string data, string transactionId, string productId,string additionalData)
		{         
			_hasFail = false;

			if (OnFinished != null)
			{
                OnFinished(this);
			}
		 
			_lastTypeId = string.Empty;
			Container.Use<IConfig>().PaymentInProgress = false;
	}

		private void OnPurchaseFinished()
		{
			Container.Use<IConfig>().PaymentInProgress = false;
            Container.Use<IInAppPurchase>().mOnOperationComplete -= OnPurchaseFinished;
            Container.Use<IInAppPurchase>().mOnOperationSucceed -= OnPuschaseSuscceed;
			if (_hasFail)
			{
				_lastTypeId = string.Empty;
				
				if (OnFinished != null)
				{
					OnFinished(this);
				}
			} 
		}
}
