/*
 * Configures and runs a modal confirmation dialog with either an OK button or Yes/No buttons, plus
 * an optional title, message, cost line and "don't ask again" toggle. Each Init overload goes
 * through InitCommon, which fills the widgets and can confirm at once when the stored preference
 * for mPlayerPropertyKey says not to ask. UpdateLayout then forces the NGUI widgets to recompute
 * and fades the panel in after the first reposition. Yes/OK and No/back go to OnYesClick and
 * OnNoClick, which raise OnConfirm or OnCancel before Close saves the toggle.
 * InitCustomPropertyToggle must run before an Init call for its key to take effect.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogYesNoMediator), "DialogYesNo")]
public class DialogYesNoMediator : ViewBase, IDialogYesNoMediator, IBackButtonHandler
{
    /// <summary>
    /// Supplies the current message text, which Update polls every frame while a handler is set.
    /// </summary>
    public delegate string TextUpdateHandler();

	private const string YES_BUTTON_ID = "YesButton";
	private const string NO_BUTTON_ID = "NoButton";
	/// <summary>
	/// Id under which the OK button is registered for the tutorial.
	/// </summary>
	public const string OK_BUTTON = "OkButton";

    [SerializeField]
    private GameObject mTitle;
    [SerializeField]
	private UILabel mTitleLabel;
	[SerializeField]
	private UILabel mSimpleLabel;
    [SerializeField]
    private ComplexLocalizedLabel mComplexLabel;

    [SerializeField]
    private UILabel mSimpleWarningLabel;
    [SerializeField]
    private ComplexLocalizedLabel mComplexWarningLabel;

    [SerializeField]
    private GameObject mCostContainer;
    [SerializeField]
    private UILabel mCostTitleLabel;
    [SerializeField]
	private UILabel mCostValueLabel;
    [SerializeField]
	private UIStretch mCostBackground;
    [SerializeField]
	private UILabel mCostQuestionLabel;

    [SerializeField]
    private GameObject mCostIconReal;
    [SerializeField]
	private GameObject mCostIconGameBalance;
    [SerializeField]
    private GameObject mDontAskContainer;
    [SerializeField]
	private UILabel mDontAskLabel;
    [SerializeField]
	private UIToggle mDontAskToggle;

    [SerializeField]
	private UIButton mYesButton;
    [SerializeField]
	private UILabel mYesLabel;
    [SerializeField]
	private UIButton mNoButton;
    [SerializeField]
	private UILabel mNoLabel;
    [SerializeField]
	private UIButton mOKButton;
    [SerializeField]
	private UILabel mOKLabel;
    [SerializeField]
	private UISprite mGreenOKButton;
    [SerializeField]
	private UISprite mRedOKButton;

    [SerializeField]
    private UIStretch mLayoutTarget;
    [SerializeField]
    private Layout mLayout;

    [SerializeField]
    private Layout mYesButtonLayout;

    [SerializeField]
	private GameObject mTokenSign;
    [SerializeField]
	private GameObject mPlusSign;
    [SerializeField]
	private GameObject mMinusSign;

    public enum CostType
    {
        RealBalance
        , GameBalance
    }

    /// <summary>
    /// True when the last cost line shown was in real balance. It is reassigned only when a cost
    /// title is given, so otherwise it keeps its earlier value. Close reads it to decide whether to
    /// save the money confirmation preference.
    /// </summary>
    private bool mRealBalanceUsed = false;

    /// <summary>
    /// UIAnchor components turned off in Awake and turned back on after the content reposition, so
    /// anchoring uses the final layout.
    /// </summary>
    private List<Behaviour> mDisabledBehaviours = new List<Behaviour>();

    /// <summary>
    /// Cleared by Close and OnDispose, so no text is pulled after the dialog goes away.
    /// </summary>
    private TextUpdateHandler mUpdateHandler;

    /// <summary>
    /// Receives the don't-ask toggle value, whether the player confirms or InitCommon confirms
    /// automatically.
    /// </summary>
    public event Action<bool> OnConfirm;
		
		public event Action OnCancel;
		
		public event Action OnDisposeAction;
		
		/// <summary>
		/// Tolerates a null button, so a prefab without one of the buttons still initialises.
		/// </summary>
		private void SetButtonActive( UIButton _button, bool _isActive )
		{
				if ( _button != null && _button.gameObject != null )
				{
						_button.gameObject.SetActive( _isActive );
				}
		}
		
		/// <summary>
		/// True only for the real-balance purchase key. That key is backed by
		/// PlayerPreferences.BuyConfirmation rather than a generic bool preference.
		/// </summary>
		private bool IsItAllAboutMoney()
		{
				return mPlayerPropertyKey == "confirmation_buy_for_real_balance";
		}

    /// <summary>
    /// Name of the bool player preference behind the toggle. InitCommon falls back to the
    /// real-balance key when the toggle is shown and this is still null.
    /// </summary>
    private string mPlayerPropertyKey;

    /// <summary>
    /// Returns this so the key can be set in a chain right before the Init call that reads it.
    /// </summary>
    public DialogYesNoMediator InitCustomPropertyToggle(string playerPropertyKey)
    {
        mPlayerPropertyKey = playerPropertyKey;

        return this;
    }
		
		public void InitOK( string _title, string _simpleText, string _costTitle, long _costValue, CostType _costType, string _dontAskLabel, bool _dontAskValue, string _okLabel = "close", bool _useGreenOk = false )
		{
				InitCommon( _title, _simpleText, _costTitle, _costValue, _costType, _dontAskLabel, _dontAskValue, false );
				
				SetButtonActive( mYesButton, false );
				SetButtonActive( mNoButton, false );
				SetButtonActive( mOKButton, true );

        // The background is green when the label key is ok_button or the caller asks for it, and
        // red otherwise. tweenTarget follows that choice, so the press animation plays on the
        // visible sprite.
        var useGreenButton = _okLabel == "ok_button" || _useGreenOk;
        NGUITools.SetActive(mGreenOKButton.gameObject, useGreenButton);
        NGUITools.SetActive(mRedOKButton.gameObject, !useGreenButton);
				
				mOKLabel.text = Locale.Instance.GetString( _okLabel );

        mOKButton.tweenTarget = useGreenButton ? mGreenOKButton.gameObject : mRedOKButton.gameObject;

				UpdateLayout();
				
				if ( TutorialObjectRegister != null )
				{
						RegisterTutorialObject( OK_BUTTON, mOKButton.gameObject );
				}
		}
		
		public void InitYesNo( string _title, string _simpleText, string _costTitle, long _costValue, CostType _costType, string _dontAskLabel, bool _dontAskValue, string _yesLabel = "yes", string _noLabel = "no", bool _requareQuestionLabel = true )
		{
				InitCommon( _title, _simpleText, _costTitle, _costValue, _costType, _dontAskLabel, _dontAskValue, _requareQuestionLabel );
				
				SetButtonActive( mOKButton, false );
				SetButtonActive( mYesButton, true );
				SetButtonActive( mNoButton, true );
				
				mYesLabel.text = Locale.Get( _yesLabel );
				mNoLabel.text = Locale.Get( _noLabel );
				
				UpdateLayout();
				
				if ( TutorialObjectRegister != null )
				{
						RegisterTutorialObject( YES_BUTTON_ID, mYesButton.gameObject );
						// Background sprites are registered too, so tutorial highlights can target
						// them. GetComponentInChildren takes the first UISprite found under each
						// button.
						RegisterTutorialObject( "YesButton_bg", mYesButton.GetComponentInChildren<UISprite>().gameObject );
						RegisterTutorialObject( NO_BUTTON_ID, mNoButton.gameObject );
						RegisterTutorialObject( "NoButton_bg", mNoButton.GetComponentInChildren<UISprite>().gameObject );
				}
		}

    public void UpdateComplexLabel()
    {
        // Rebuilds the complex label from the simple label's text. The handler is removed before
        // it is added, so repeated calls keep a single Reposition subscription.
        mComplexLabel.Init(mSimpleLabel.text);

        var layot = mComplexLabel.gameObject.GetComponent<Layout>();
        layot.OnReposition -= mLayout.Reposition;
        layot.OnReposition += mLayout.Reposition;
    }
		
		/// <summary>
		/// Only the callback is stored here; the title and text arguments are not written to any
		/// widget.
		/// </summary>
		public void InitDynamicMessage( string _title, string _simpleText, TextUpdateHandler _onUpdate )
		{
				mUpdateHandler = _onUpdate;
		}
		
		public override ViewType ViewType
		{
				get
				{
						return ViewType.Dialog;
				}
		}

    public void Update()
    {
        base.Update();

        // When the callback returns text that differs from the label, the label and the complex
        // label are refreshed. Unchanged text costs only the comparison.
        if (mUpdateHandler != null)
        {
            var text = mUpdateHandler();
            if (mSimpleLabel.text != text)
            {
                mSimpleLabel.text = mUpdateHandler();

                UpdateComplexLabel();
            }
        }
    }
    public bool CloseAsCancel { get; set; }
		
		public void InitOK( string _title, string _simpleText, string _okLabel = "close", bool _useGreenOk = false )
		{
				// Shortcut with no cost line and no toggle: a null cost title hides the cost
				// container, and a null don't-ask label hides the toggle.
				InitOK( _title, _simpleText, null, 0, CostType.GameBalance, null, false, _okLabel, _useGreenOk );
		}
		
		public void InitOkWithDontAsk( string _title, string _simpleText, string _okLabel = "close", bool _useGreenOk = false, string dontAskLabel = null, string dontAskPlayerProperty = null)
		{
			    // The key has to be stored first, because the preference read below and InitCommon
			    // both use it.
			    InitCustomPropertyToggle(dontAskPlayerProperty);

				InitOK( _title, _simpleText, null, 0, CostType.GameBalance
                    , dontAskLabel, PlayerPreferences.TouchBoolPreference(mPlayerPropertyKey), _okLabel, _useGreenOk );
		}
		
		public void InitYesNo( string _title, string _simpleText, string _costTitle, GameCurrency _currency, string _dontAskLabel, bool _dontAskValue, string _yesLabel = "yes", string _noLabel = "no", bool _requareQuestionLabel = true )
		{
				// Real balance wins whenever it is positive. For example, real 0 and game 150
				// shows 150 with the game icon, while real 5 and game 150 shows 5 with the real
				// icon.
				bool useRealBalance = _currency.Get( "real_balance" ) > 0;
				InitYesNo( _title, _simpleText, _costTitle
                    , useRealBalance ? _currency.Get( "real_balance" ) : _currency.Get( "game_balance" )
                    , useRealBalance ? CostType.RealBalance : CostType.GameBalance
                    , _dontAskLabel, _dontAskValue, _yesLabel, _noLabel, _requareQuestionLabel );
		}

		public void InitYesNo( string _title, string _simpleText, string _yesLabel = "yes", string _noLabel = "no" )
		{
				InitYesNo( _title, _simpleText, null, 0, CostType.GameBalance, null, false, _yesLabel, _noLabel, false );
		}
		
		public void InitYesNoWithDontAsk( string _title, string _simpleText, string _okLabel = "close", string _noLabel = "no", string _dontAskLabel = null
                                        , string _dontAskPlayerProperty = null, Action<bool> _onConfirm = null, bool _requareQuestionLabel = true )
		{
				// Subscribing before InitYesNo matters: InitCommon may confirm automatically
				// during that call, and the callback must already be attached to receive it.
				if( _onConfirm != null )
				{
						OnConfirm += _onConfirm;
				}

		        InitCustomPropertyToggle(_dontAskPlayerProperty);

				// _okLabel is passed as the Yes button label.
				InitYesNo( _title, _simpleText, null, 0, CostType.GameBalance
					, _dontAskLabel, PlayerPreferences.TouchBoolPreference(mPlayerPropertyKey), _okLabel, _noLabel, _requareQuestionLabel );
		}

		public void InitNotEnoughResource( GameCurrency _currency, string _text = "" )
		{
				var	title = Locale.Instance.GetString( "not_enough_resources_title" );
				var	text = Locale.Instance.GetString( string.IsNullOrEmpty( _text ) ? "not_enough_resources" : _text );
				
				// Uses the same currency choice as the GameCurrency InitYesNo overload, so the
				// amount in the title matches the cost shown.
				long	amount = _currency.Get( "real_balance" );
				if( amount <= 0 ) amount = _currency.Get( "game_balance" );
				
				var	amountTitle = string.Format( Locale.Instance.GetString( "not_enough_resources_2" ), amount.StringifyValue() );
				
				// A null don't-ask label keeps the toggle hidden, and the question label is turned
				// off.
				InitYesNo( title, text, amountTitle, _currency, null, false, "yes", "no", false );
		}
		
		/// <summary>
		/// Labels are used as given, without a Locale lookup, and no tutorial objects are
		/// registered.
		/// </summary>
		public void DLF_InitYesNoNotLocalized( string _title, string _simpleText, string _yesLabel, string _noLabel )
		{
				InitCommon( _title, _simpleText, null, 0, CostType.GameBalance, null, false, true );
				
				mOKButton.gameObject.SetActive( false );
				mYesButton.gameObject.SetActive( true );
				mNoButton.gameObject.SetActive( true );
				
				mYesLabel.text = _yesLabel;
				mNoLabel.text = _noLabel;

				UpdateLayout();
		}
		
		public void ShowTokenSign( bool plus )
		{
				NGUITools.SetActive( mTokenSign, true );
				NGUITools.SetActive( mPlusSign, plus );
				NGUITools.SetActive( mMinusSign, !plus );

				// Makes the Yes button layout re-arrange, since the sign objects changed
				// visibility.
				mYesButtonLayout.repositionNow = true;
		}

    public void ShowWarningText(string warningText)
    {
        // Activates the complex warning label's object, writes the text into the simple warning
        // label, then re-runs the layout.
        NGUITools.SetActive(mComplexWarningLabel.gameObject, true);
        this.mSimpleWarningLabel.text = warningText;

        this.UpdateLayout();
    }
		
		private void InitCommon( string _title, string _simpleText, string _costTitle, long _costValue, CostType _costType, string _dontAskLabel, bool _dontAskValue, bool _requareQuestionLabel )
		{
				 
				// An empty title hides the whole title object. An empty message likewise hides its
				// label. Nothing here turns either back on for a later call with text.
				if ( string.IsNullOrEmpty( _title ) )
				{
						mTitle.SetActive( false );
				}
				else
				{
						mTitleLabel.text = _title;
				}
				
				if ( string.IsNullOrEmpty( _simpleText ) )
				{
						mSimpleLabel.gameObject.SetActive( false );
				}
				else
				{
						mSimpleLabel.text = _simpleText;
				}
				
				if ( string.IsNullOrEmpty( _costTitle ) )
				{
						NGUITools.SetActive( mCostContainer.gameObject, false );
				}
				else
				{
						mCostTitleLabel.text = _costTitle;
						mCostValueLabel.text = _costValue.StringifyValue();
                    // The two cost icons are exclusive: exactly one of real or game balance is
                    // shown.
                    mRealBalanceUsed = _costType == CostType.RealBalance;
                    mCostIconGameBalance.SetActive(!mRealBalanceUsed);
					mCostIconReal.SetActive( mRealBalanceUsed );
				}

		        // The toggle appears only when there is a label, the old tutorial is not running
		        // and the passed value is true. False or an empty label hides it.
		        var dontAskUsed = !string.IsNullOrEmpty(_dontAskLabel) && !TutorialModel.InTutorialOld && _dontAskValue;
				mDontAskContainer.SetActive( dontAskUsed );
				if ( dontAskUsed )
				{
						mDontAskLabel.text = _dontAskLabel;
						
						if ( mPlayerPropertyKey == null )
						{
								mPlayerPropertyKey = "confirmation_buy_for_real_balance";
						}
						// For the money key, the toggle reflects BuyConfirmation only when the
						// cost is in real balance; otherwise it takes the passed value.
						if ( IsItAllAboutMoney() )
						{
                                mDontAskToggle.value = mRealBalanceUsed ? PlayerPreferences.BuyConfirmation : _dontAskValue;
						}
						else
						{
								mDontAskToggle.value = PlayerPreferences.TouchBoolPreference( mPlayerPropertyKey );
						}
				}
				else
				{
						// A hidden toggle still gets BuyConfirmation, because OnYesClick passes
						// its value to OnConfirm.
						mDontAskToggle.value = PlayerPreferences.BuyConfirmation;
				}

            if (mCostQuestionLabel.gameObject != null)
            {
                mCostQuestionLabel.gameObject.SetActive(_requareQuestionLabel);
            }

            // Without a key there is no stored preference to consult, so the dialog is not
            // confirmed automatically.
            if (mPlayerPropertyKey == null)
            {
                return;
            }

            // A false stored preference means the player chose not to be asked. The dialog logs
            // and confirms at once through OnYesClick, which raises OnConfirm and closes it before
            // the calling Init finishes its button setup.
            if ((mPlayerPropertyKey == "confirmation_buy_for_real_balance" && !PlayerPreferences.BuyConfirmation)
                || (mPlayerPropertyKey != "confirmation_buy_for_real_balance" && !PlayerPreferences.TouchBoolPreference(mPlayerPropertyKey)))
            {
                Debug.LogError("YES AUTO CLICK BuyConfirm=" + (!PlayerPreferences.BuyConfirmation) + " touch=" + PlayerPreferences.TouchBoolPreference(mPlayerPropertyKey));

                OnYesClick();
            }
		}
		
		private void UpdateLayout()
		{
				// Start and Update messages make the labels, stretches and layout recompute in
				// this frame instead of at Unity's next callbacks. Receivers without the method
				// are ignored.
				mCostValueLabel.SendMessage( "Start", null, SendMessageOptions.DontRequireReceiver );
				mCostValueLabel.SendMessage( "Update", null, SendMessageOptions.DontRequireReceiver );
				mCostQuestionLabel.SendMessage( "Update", null, SendMessageOptions.DontRequireReceiver );
				mLayout.SendMessage( "Start", null, SendMessageOptions.DontRequireReceiver );
				mCostContainer.SendMessage( "Update", null, SendMessageOptions.DontRequireReceiver );
				mLayoutTarget.SendMessage( "Update", null, SendMessageOptions.DontRequireReceiver );
				mCostBackground.SendMessage( "Start", null, SendMessageOptions.DontRequireReceiver );
				mCostBackground.SendMessage( "Update", null, SendMessageOptions.DontRequireReceiver );
				
				foreach( var widthFixer in GetComponentsInChildren<ButtonWidthFixer>() )
				{
						widthFixer.Update();
				}

		            // One-shot subscription: OnContentLayoutReposition removes itself, so each
		            // UpdateLayout call fades the panel in once, after its reposition.
		            mLayout.OnReposition += OnContentLayoutReposition;
		            mLayout.Reposition();
		}

		private void OnContentLayoutReposition()
		{
            mLayout.OnReposition -= OnContentLayoutReposition;

            // Anchors disabled in Awake are enabled and updated only after the content is laid
            // out; then the panel becomes visible.
            foreach (var disabledBehaviour in mDisabledBehaviours)
            {
                disabledBehaviour.enabled = true;
                disabledBehaviour.SendMessage("Update", null, SendMessageOptions.DontRequireReceiver);
            }

            GetComponent<UIPanel>().alpha = 1f;
		}
		
		private void Awake()
		{
				// The panel starts transparent and the anchors start disabled, including those on
				// inactive children, so no intermediate layout is shown.
				GetComponent<UIPanel>().alpha = 0;
				
				foreach	( var stretch in GetComponentsInChildren<UIAnchor>( true ) )
				{
						mDisabledBehaviours.Add( stretch );
						stretch.enabled = false;
				}
		}

    public override void OnCreate()
    {
        // OK and Yes share OnYesClick. Mapping is skipped when Events or the button is missing.
        TryMapButton(mYesButton, OnYesClick);
        TryMapButton(mOKButton, OnYesClick);
        TryMapButton(mNoButton, OnNoClick);
    }

    void TryMapButton(UIButton _button, EventDelegate.Callback _action)
    {
        if (Events != null && _button != null)
        {
            Events.Map(_button.onClick, _action);
        }
    }
		
		public GameObject GetYesButton()
		{
				return mYesButton.gameObject;
		}
		
		public GameObject GetNoButton()
		{
				return mNoButton.gameObject;
		}
		
		public void OnYesClick()
		{
				TutorialLogger.Instance.LogEvent( "click_yes_button" );
				
				if ( OnConfirm != null )
				{
						// Passes the toggle value, which InitCommon sets even when the toggle is
						// hidden.
						OnConfirm( mDontAskToggle.value );
				}

				Close();
		}
		
		public void OnNoClick()
		{
				if ( OnCancel != null )
				{
						OnCancel();
				}

				Close();
		}
		public void OnCloseClick()
		{
				OnNoClick();
		}	

    public bool Result { get; set; }

    public override void Close()
    {
        mUpdateHandler = null;

        // The toggle value is saved under mPlayerPropertyKey when the toggle is visible. For a
        // real-balance cost it is saved under the money key even when the toggle is hidden.
        if( mDontAskContainer.activeInHierarchy || (IsItAllAboutMoney() && mRealBalanceUsed) )
		{
				PlayerPreferences.TouchBoolPreference( mPlayerPropertyKey, mDontAskToggle.value );
        }

        base.Close();
    }

    protected override void OnDispose()
    {
        // OnDisposeAction runs first. Then every handler is dropped, so the disposed dialog holds
        // no subscribers.
        if (OnDisposeAction != null)
        {
            OnDisposeAction();
        }

        mUpdateHandler = null;
        OnConfirm = null;
        OnCancel = null;
        OnDisposeAction = null;

        base.OnDispose();
    }

    /// <summary>
    /// Back acts like No and raises OnCancel.
    /// </summary>
    public void OnBackButton()
    {
        OnNoClick();
    }

    /// <summary>
    /// Explicit interface members forward to the base view's CloseHandler and gameObject.
    /// </summary>
    Action<ViewBase> IDialogYesNoMediator.CloseHandler
    {
        get
        {
            return CloseHandler;
        }
        set
        {
            CloseHandler = value;
        }
    }

    GameObject IDialogYesNoMediator.gameObject
    {
        get
        {
            return gameObject;
        }
    }
}
