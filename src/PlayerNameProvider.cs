/*
 * Keeps the player's display name in line with the names learned from Facebook and game-center
 * logins. Each login entry point stores its name. Once the shared controller is initialized,
 * UpdatePlayerName sends a set-name command. The Facebook name wins, the game-center name comes
 * next, and the localized default is used when both are empty. The nested wrappers sit between an
 * auth request and its callback: they forward the result first, then hand a successful login's
 * name to this provider.
 */
using System;
using System.Text;

public class PlayerNameProvider : ServiceBase, IPlayerNameProvider
{
    private const string DefaultPlayerNameKey = "player";
    private const string Tag = "Social";

    private string _gcName;
    private string _facebookName;

    private string PlayerName
    {
        get
        {
            // Whenever a data center is available, the saved name is returned and the stored login
            // names are not consulted.
            if (Use<IDataCenter>() != null)
            {
                return SavedName;
            }
            if (!string.IsNullOrEmpty(_facebookName))
            {
                return _facebookName;
            }
            if (!string.IsNullOrEmpty(_gcName))
            {
                return _gcName;
            }

            return DefaultName;
        }
    }

    private string SavedName
    {
        get
        {
            return Use<IDataCenter>().PlayerModel.Name;
        }
    }

    private bool CanUpdateName
    {
        get
        {
            // Until this holds, login names are only stored; they take effect at the next
            // UpdatePlayerName call.
            return Use<ISharedController>() != null && Use<ISharedController>().IsInitialized;
        }
    }

    private string DefaultName
    {
        get
        {
            return Locale.Instance.GetString(DefaultPlayerNameKey);
        }
    }
  

    public void OnAuthenticatedInFacebook(string facebookName)
    {
        _facebookName = facebookName;
        UpdateNameOnLogin();
    }

    public void OnAuthenticatedInGc(string gcName)
    {
        _gcName = gcName;
        UpdateNameOnLogin();
    }

    private void UpdateNameOnLogin()
    {
        if (CanUpdateName)
        {
            UpdatePlayerName();
        }
    }

    public void UpdatePlayerName()
    {
        // Short-circuits: a non-empty Facebook name ends the check, so the game-center name is
        // tried only when the Facebook name is empty.
        var nameWasChanged = TryUpdateName(_facebookName) || TryUpdateName(_gcName);
        
        if (!nameWasChanged)
        {
            // Runs only when both names are null or empty. It sends the command even if the saved
            // name already equals the default.
            SetDefaultName();
        }
    }

    private bool TryUpdateName(string newName)
    {
        if (String.IsNullOrEmpty(newName))
        {
            return false;
        }
        
        // An unchanged name sends no command but still counts as handled, since the method returns
        // true.
        if (newName != SavedName)
        {
            DebugLogs.D.Log(Tag, String.Format("Updating player name. Old: {0} New: {1}", PlayerName, newName));
            SharedLogicCommands.SetPlayerName(newName);
        }

        return true;
    }

    private void SetDefaultName()
    {
        DebugLogs.D.Log(Tag, String.Format("Setting default user name: {0}", DefaultName));
        SharedLogicCommands.SetPlayerName(DefaultName);
    }

    public class FacebookAuthWrapper
    {
        private Action<bool, bool> _callback;
        private IPlayerNameProvider _nameProvider;
        private IFacebookProvider _fbProvider;
        public FacebookAuthWrapper(Action<bool, bool> callback, IPlayerNameProvider nameProvider, IFacebookProvider fbProvider)
        {
            _callback = callback;
            _nameProvider = nameProvider;
            _fbProvider = fbProvider;
        }

        public void FacebookAuthCallback(bool authResult, bool mixedFlow)
        {           
            // The caller's callback runs before the name update, and on failure no name is passed
            // on.
            _callback.Invoke(authResult, mixedFlow);
            if (authResult)
            {
                _nameProvider.OnAuthenticatedInFacebook(_fbProvider.UserName);
            }
        }
    }

    public class GcAuthWrapper
    {
        private Action<bool> _callback;
        private IPlayerNameProvider _nameProvider;

        public GcAuthWrapper(Action<bool> callback, IPlayerNameProvider nameProvider)
        {
            _callback = callback;
            _nameProvider = nameProvider;
        }

        public void GcAuthCallback(bool authResult)
        {
            _callback.Invoke(authResult);
            if (authResult)
            {
                // Goes through the game-center entry point, so the name is stored as the game-center name.
                _nameProvider.OnAuthenticatedInGc(Prime31.PlayGameServices.getLocalPlayerInfo().name);
            }
        }
    }

    public class AmazonGcAuthWrapper
    {
        private Action<bool> _callback;
        private IPlayerNameProvider _nameProvider;

        public AmazonGcAuthWrapper(Action<bool> callback, IPlayerNameProvider nameProvider)
        {
            _callback = callback;
            _nameProvider = nameProvider;
        }

        public void GcAuthCallback(bool authResult, string userName)
        {
            _callback.Invoke(authResult);
            if (authResult)
            {
                // The user name arrives with the result instead of being read from a library call.
                _nameProvider.OnAuthenticatedInGc(userName);
            }
        }
    }
}
