/// <summary>
/// Handles a shared download for a URL that may have several waiting acceptors. On failure every
/// acceptor gets ErrorHandler and the list is cleared. On success only the first acceptor gets the
/// loader and is removed. It returns true only when no acceptors remain, after dropping the URL
/// entry and the pooled item.
/// </summary>
internal class MobileClientWWWSharedLoader : WWWSharedLoader
{
    public MobileClientWWWSharedLoader(int _maxLoadres) : base(_maxLoadres)
    {
    }

    protected override bool HandleWWWLoaded(WWWData _item)
    {
        bool fail = _item.loader.error != null;

        // An item that is neither done nor failed returns false and stays pending. For example,
        // with three acceptors and a success, the first is served and removed, two remain, and
        // false is returned.
        if (_item.loader.isDone || fail)
        {
            IWWWAcceptor wwwAcceptor = null;

            foreach (IWWWAcceptor acceptor in this.mToLoad[_item.url])
            {
                if (fail)
                {
                    acceptor.ErrorHandler();
                }
                else
                {
                    acceptor.LoadCompleteHandler(_item.loader);
                    wwwAcceptor = acceptor;

                    break;
                }
            }

            if (fail)
            {
                this.mToLoad[_item.url].Clear();
            }
            else if (wwwAcceptor != null)
            {
                this.mToLoad[_item.url].Remove(wwwAcceptor);
            }

            if (this.mToLoad[_item.url].Count == 0)
            {
                this.mToLoad.Remove(_item.url);
                this.mPool.Remove(_item);

                return true;
            }
        }

        return false;
    }
}
