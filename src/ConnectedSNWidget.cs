/*
 * Shows a row of social-network buttons and forwards their clicks to the view model. Each button
 * appears only when its view-model flag is true. PrepareBindings ties each visibility property to
 * one of those flags, and the properties show or hide the button's GameObject through NGUITools.
 * Start sends the Facebook button to the fan-page handler and the other four buttons to one shared
 * authentication handler, so the service, not the button, decides which network is acted on.
 */
using Garsatia.SocialManagement;
using System.Linq.Expressions;

public class ConnectedSNWidget : ViewBaseForViewModel<ConnectedSNWidgetViewModel>
{
  public UIButton GCButtonIos;
  public UIButton GCButtonAndroid;
  public UIButton FacebookButton;
  public UIButton AmazonButton;
  public UIButton MsaButton;

  public bool MsaButtonVisible
  {
    get { return MsaButton.gameObject.activeSelf; }
    set { NGUITools.SetActive(MsaButton.gameObject, value); }
  }

  public bool AmazonButtonVisible
  {
    get { return AmazonButton.gameObject.activeSelf; }
    set { NGUITools.SetActive(AmazonButton.gameObject, value); }
  }

  public bool GCAndroidButtonVisible
  {
    get { return GCButtonAndroid.gameObject.activeSelf; }
    set { NGUITools.SetActive(GCButtonAndroid.gameObject, value); }
  }

  public bool GCIosButtonVisible
  {
    get { return GCButtonIos.gameObject.activeSelf; }
    set { NGUITools.SetActive(GCButtonIos.gameObject, value); }
  }

  public bool VisibleFBButton
  {
    get { return FacebookButton.gameObject.activeSelf; }
    set { NGUITools.SetActive(FacebookButton.gameObject, value); }
  }

  public void Start()
  {
    Events.Map(FacebookButton.onClick, OnTopFBButtonHandler);
    Events.Map(GCButtonIos.onClick, OnAuthenticateInGCHandler);
    Events.Map(GCButtonAndroid.onClick, OnAuthenticateInGCHandler);
    Events.Map(AmazonButton.onClick, OnAuthenticateInGCHandler);
    Events.Map(MsaButton.onClick, OnAuthenticateInGCHandler);
  }

  /// <summary>
  /// After the base cleanup, this empties the click lists that Start filled for the iOS, Android,
  /// Facebook and Amazon buttons.
  /// </summary>
  protected override void OnDispose()
  {
    base.OnDispose();

    GCButtonIos.onClick = null;
    GCButtonAndroid.onClick = null;
    FacebookButton.onClick = null;
    AmazonButton.onClick = null;
  }


  void OnTopFBButtonHandler()
  {
    ViewModel.TopFBButtonHandler();
  }

  /// <summary>
  /// This handler serves four different buttons; it only calls the view model, which passes the
  /// call to the shared authentication service.
  /// </summary>
  void OnAuthenticateInGCHandler()
  {
    ViewModel.AuthenticateInGCHandler();
  }
  
  protected override void PrepareBindings()
  {
    // Each Bind pairs a widget property with a view-model flag; for example, IsIosVisible drives
    // GCIosButtonVisible, which shows or hides GCButtonIos.
    Bind(() => VisibleFBButton, x => x.IsFacebookVisible);
    Bind(() => GCIosButtonVisible, x => x.IsIosVisible);
    Bind(() => GCAndroidButtonVisible, x => x.IsGGSVisible);
    Bind(() => AmazonButtonVisible, x => x.IsAmazonVisible);
    Bind(() => MsaButtonVisible, x => x.IsMsaVisible);
  }
  
  public override ViewType ViewType
  {
    get { return ViewType.ChildComponent; }
  }
}
