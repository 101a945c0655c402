/*
 * Turns the completion of a purchase handler into a one-way close signal for the wait dialog.
 * Assigning BuyWealthHandler moves the OnFinished subscription to the new handler, and
 * OnBuyFinished sets NeedClose and notifies bound views.
 */
using System.Linq.Expressions;

public class DialogPurchaseWaitViewModel : ViewModelBase {
    public DialogPurchaseWaitViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) {

    }

    public bool NeedClose {
	    get; private set;
    }

    public IBuyWealth BuyWealthHandler
    {
	    get { return _buyWealthHandler; }
	    set
	    {
		    // Reassigning the same handler is skipped, so OnBuyFinished is never subscribed twice.
		    if (_buyWealthHandler != value)
		    {
			    if (_buyWealthHandler != null) _buyWealthHandler.OnFinished -= OnBuyFinished;
			    _buyWealthHandler = value;
			    if (value != null) value.OnFinished += OnBuyFinished;
		    }
	    }
    }

    private void OnBuyFinished(IBuyWealth obj)
	{
        NeedClose = true;
		PropertyChanged(() => NeedClose);
	}

    protected override void OnDispose() {
	    // Detaches from the handler so a later OnFinished does not reach a disposed model.
	    if (_buyWealthHandler != null) _buyWealthHandler.OnFinished -= OnBuyFinished;
		base.OnDispose();
    }

	private IBuyWealth _buyWealthHandler;
}
