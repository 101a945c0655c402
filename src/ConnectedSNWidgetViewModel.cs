/*
 * Supplies the connected-networks widget with visibility flags and click actions, reading the
 * ISocialUser service again on each access.
 */
using Garsatia.Core;
using Garsatia.SocialManagement;

public class ConnectedSNWidgetViewModel : ViewModelBase
{
  public ConnectedSNWidgetViewModel(Container container, IViewModelFactory factory) : base(container, factory)
  {
  }

  public bool IsFacebookVisible
  {
    get { return Use<ISocialUser>().AuthenticatedInFacebook; }
  }

  public bool IsMsaVisible
  {
    // Each platform flag is true only when SocialCode names that network and the shared
    // game-center login is active; for example, SocialCode WP with AuthenticatedInGameCenter true
    // makes IsMsaVisible true and the other three platform flags false.
    get { return Use<ISocialUser>().SocialCode == SocialNetwork.WP && Use<ISocialUser>().AuthenticatedInGameCenter; }
  }

  public bool IsAmazonVisible
  {
    get { return Use<ISocialUser>().SocialCode == SocialNetwork.AMAZON && Use<ISocialUser>().AuthenticatedInGameCenter; }
  }

  public bool IsIosVisible
  {
    get { return Use<ISocialUser>().SocialCode == SocialNetwork.GC && Use<ISocialUser>().AuthenticatedInGameCenter; }
  }

  public bool IsGGSVisible
  {
    get { return Use<ISocialUser>().SocialCode == SocialNetwork.GGS && Use<ISocialUser>().AuthenticatedInGameCenter; }
  }


	public void TopFBButtonHandler()
	{
		Use<ISocialUser>().OpenFanPageUrl();
	}

  /// <summary>
  /// Every non-Facebook button uses this one call; the service chooses login or logout from the
  /// current state.
  /// </summary>
  public void AuthenticateInGCHandler()
  {
    Use<IGcAuthinicateionService>().Authinicate();
  }

}
