/*
 * A button that styles itself from a ButtonColors value. Each color picks a background sprite (a
 * shadowed or a clean variant), a reflection sprite, and the default, disabled, hover and pressed
 * tints. The setters for color, shadow and text only raise the mUpdate flag. Awake and Update then
 * call FrameUpdate, which restyles once and clears the flag, so several changes in one frame cause
 * a single UpdateView. UpdateImmidiate restyles at once.
 */
using UnityEngine;
using Assets.Scripts.Gui.Screen.Market;

[ExecuteInEditMode]
public class ColoredButton : UIButton
{
	private const string BLUE_SPRITE_REFLECTION = "button_reflection_blue";
	private const string GREEN_SPRITE_REFLECTION = "button_reflection_green";
	private const string RED_SPRITE_REFLECTION = "button_reflection_red";
	private const string ORANGE_SPRITE_REFLECTION = "button_reflection_orange";
	private const string PURPLE_SPRITE_REFLECTION = "button_reflection_purple";
	
	private const string GREEN_SPRITE = "button_green";
	private const string BLUE_SPRITE = "button_blue";
	private const string RED_SPRITE = "button_red";
	private const string ORANGE_SPRITE = "button_orange";
	private const string PURPLE_SPRITE = "button_purple";

	private const string GREEN_SPRITE_CLEAN = "button_green_clean";
	private const string BLUE_SPRITE_CLEAN = "button_blue_clean";
	private const string RED_SPRITE_CLEAN = "button_red_clean";
	private const string ORANGE_SPRITE_CLEAN = "button_orange_clean";
	private const string PURPLE_SPRITE_CLEAN = "button_purple_clean";
	
	/// <summary>
	/// No member has the value 0. An unset serialized field holds 0 and falls into the warning
	/// branch of UpdateView.
	/// </summary>
	public enum ButtonColors
	{
		BLUE = 1,
		GREEN = 2,
		RED = 3,
		ORANGE = 4,
        PURPLE = 5,
	}
	
	[SerializeField]
	private ButtonColors mButtonColor;
	
	[SerializeField]
	protected UISprite mBackground;
	
	[SerializeField]
	private UISprite mReflection;
	
	[SerializeField]
	protected UILabel mLabel;

	[SerializeField]
	private UISprite _icon;
	
	/// <summary>
	/// Marks that a restyle is pending. It is set by the setters and cleared by FrameUpdate or
	/// UpdateImmidiate.
	/// </summary>
	private bool mUpdate;

	[SerializeField]
	private bool _withShadow = true;

	public bool WithShadow
	{
		get
		{
		    return _withShadow;
		}
	    set
	    {
	        if (_withShadow != value)
	        {
	            _withShadow = value;
                UpdateNextFrame();
	        }
	    }
	}

	protected void UpdateNextFrame()
	{
		mUpdate = true;
	}
	
	public ButtonColors CurrentColor
	{
		get
		{
			return mButtonColor;
		}
		
		set
		{
			mButtonColor = value;
			UpdateNextFrame();
		}
	}
	
	public string Text
	{
		get
		{
			return mLabel.text;
		}

		set
		{
			mLabel.text = value;
			UpdateNextFrame();
		}
	}

    public string IconKey
    {
        get
        {
            // Returns null when no icon sprite is assigned.
            return _icon == null ? null : _icon.spriteName;
        }
        set
        {
            if (_icon == null)
                return;

            // A null or empty key hides the icon object and clears its sprite name. Any other key
            // shows the icon with that sprite.
            if (string.IsNullOrEmpty(value))
            {
                NGUITools.SetActive(_icon.gameObject, false);
                _icon.spriteName = null;
            }
            else
            {
                NGUITools.SetActive(_icon.gameObject, true);
                _icon.spriteName = value;
            }
        }
    }
	
	private void UpdateReflection(string spriteName)
	{
		if (mReflection != null)
		{
			mReflection.spriteName = spriteName;
		}

	}

	/// <summary>
	/// Clears the flag first, so the next Update does not apply the same style a second time.
	/// </summary>
	public void UpdateImmidiate()
	{
		mUpdate = false;
		UpdateView();
	}

	protected virtual void UpdateView()
	{
		switch (mButtonColor)
		{
		case ButtonColors.BLUE:
			UpdateSprite(_withShadow ? BLUE_SPRITE : BLUE_SPRITE_CLEAN);
			UpdateReflection(BLUE_SPRITE_REFLECTION);
			defaultColor = Color.white;
			disabledColor = Color.gray;
			// FromRgb(100, 100, 139) gives about (0.392, 0.392, 0.545), a blue-grey tint for
			// hover.
			hover = FromRgb(100, 100, 139);
			pressed = FromRgb(50, 50, 139);
			break;
		case ButtonColors.GREEN:
			UpdateSprite(_withShadow ? GREEN_SPRITE : GREEN_SPRITE_CLEAN);
			UpdateReflection(GREEN_SPRITE_REFLECTION);
			defaultColor = Color.white;
			disabledColor = Color.gray;
			hover = FromRgb(100, 139, 100);
			pressed = FromRgb(50, 139, 50);
			break;
		case ButtonColors.RED:
			UpdateSprite(_withShadow ? RED_SPRITE : RED_SPRITE_CLEAN);
			UpdateReflection(RED_SPRITE_REFLECTION);
			defaultColor = Color.white;
			disabledColor = Color.gray;
			hover = FromRgb(139, 100, 100);
			pressed = FromRgb(139, 50, 50);
			break;
		case ButtonColors.ORANGE:
			UpdateSprite(_withShadow ? ORANGE_SPRITE : ORANGE_SPRITE_CLEAN);
			UpdateReflection(ORANGE_SPRITE_REFLECTION);
			defaultColor = Color.white;
			disabledColor = Color.gray;
			hover = FromRgb(139, 112, 100);
			pressed = FromRgb(139, 112, 50);
			break;
                case ButtonColors.PURPLE:
                        UpdateSprite(_withShadow ? PURPLE_SPRITE : PURPLE_SPRITE_CLEAN);
			UpdateReflection(PURPLE_SPRITE_REFLECTION);
			defaultColor = Color.white;
			disabledColor = Color.gray;
			hover = FromRgb(139, 100, 100);
			pressed = FromRgb(112, 52, 139);
			break;
		// For values outside the enum, such as 0, only a warning is logged. Sprites and tints stay
		// as they were.
		default:
            DebugLogs.D.LogWarning("Scripts",  string.Format(
					"ColoredButton.mButtonColor. Expected {0} value. Unknown value '{1}' ",
					typeof(ButtonColors).Name,
					mButtonColor));
			break;
		}
	}
	

	
	private void FrameUpdate()
	{
		if(mUpdate)
		{
			mUpdate = false;
			UpdateView();
		}

	}
	
	/// <summary>
	/// At this point the flag is set only if a setter ran before Awake. Otherwise nothing is
	/// restyled here.
	/// </summary>
	private void Awake()
	{
		FrameUpdate();
	}
	
	private void Update()
	{
		FrameUpdate();
	}
	
	
	private void UpdateSprite(string name)
	{
		// If the button already uses this sprite, all sprite assignments are skipped. The tint
		// colors are still set by the caller.
		if (normalSprite == name)
		{
			return;
		}

		normalSprite = name;
		disabledSprite = name;
		pressedSprite = name;
		hoverSprite = name;
		
		SetSprite(name);
	}

	/// <summary>
	/// Scales 0–255 channel values to Unity's 0–1 range. Alpha stays at 1.
	/// </summary>
	private Color FromRgb(int r, int g, int b)
	{
		return new Color(r / 255f, g / 255f, b / 255f);
	}
}
