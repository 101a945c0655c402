/*
 * Displays a friend's avatar, name and help stars using NGUI widgets. PrepareBindings connects
 * each private setter to a FriendsPanelViewModel member, so the widgets change when the view model
 * raises property changes. Update spins the loading sprite while it is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsPanel : ViewBaseForViewModel<FriendsPanelViewModel>
{
    [SerializeField]
    private UISprite mLoadingAnimation;

    [SerializeField]
    private UISprite mNoIcon;

    [SerializeField]
    private UITexture mUserIcon;

    [SerializeField]
    private List<UISprite> mStars;

    [SerializeField]
    private UILabel mName;

    [SerializeField]
    private UISprite mStarsBack;

    [SerializeField]
    private UISprite mBackground;

    private FriendInfo mFriendInfo;
    private AvatarStorage mAvatarStorage;
    private Vector3 loadingRotation;
    private bool mIsAtFriend;
    private int mAvailableHelp;

    private bool StarsBackAvailable
    {
        get { return NGUITools.GetActive(mStarsBack.gameObject); }
        set
        {
            NGUITools.SetActive(mStarsBack.gameObject, value);
            // The backing sprite and every star share one visibility flag, so all of them are
            // shown or hidden together.
            for (int i = 0; i < mStars.Count; i++)
            {
                NGUITools.SetActive(mStars[i].gameObject, value);
                if (value)
                    DebugLogs.D.Log("Social",
                                    "   Set to sun #" + i + " activity true. Is active after set: " +
                                    NGUITools.GetActive(mStars[i].gameObject));
            }
        }
    }

    private bool IsAtFriend
    {
        get { return mIsAtFriend; }
        set
        {
            mIsAtFriend = value;
            // When visiting a friend, the name moves to a fixed position. The Vector2 is converted
            // to a Vector3 with z set to 0.
            if (value)
                mName.transform.localPosition = new Vector2(112, -34);
            else
                mName.transform.localPosition = new Vector3(mName.transform.localPosition.x,
                                                            -mBackground.height/2f);
        }
    }

    private Texture UserTexture
    {
        get { return mUserIcon.mainTexture; }
        set { mUserIcon.mainTexture = value; }
    }

    private string UserName
    {
        get { return mName.text; }
        set { mName.text = value; }
    }

    private bool UserIconAvailable
    {
        get { return NGUITools.GetActive(mUserIcon.gameObject); }
        set
        {
            NGUITools.SetActive(mUserIcon.gameObject, value);
            // The real icon and the placeholder are always toggled in opposite states, so only one
            // of them is visible.
            NGUITools.SetActive(mNoIcon.gameObject, !value);
        }
    }

    private bool Loading
    {
        get { return NGUITools.GetActive(mLoadingAnimation.gameObject); }
        set { NGUITools.SetActive(mLoadingAnimation.gameObject, value); }
    }

    public int AvailableHelp
    {
        get { return mAvailableHelp; }
        set
        {
            mAvailableHelp = value;
            UpdateAvailableHelps(value);
        }
    }

    private void UpdateAvailableHelps(int availableHelps)
    {
        DebugLogs.D.Log("Social", "Set suns to friend panel: " + availableHelps);

        for (int i = 0; i < mStars.Count; i++)
        {
            // The first availableHelps stars use the active sprite and the rest use the inactive
            // one; with 2 and three stars, stars 0 and 1 are active. Values of zero or less leave
            // every star inactive.
            mStars[i].spriteName = i < availableHelps ? "friend_star_active" : "friend_star_inactive";
            DebugLogs.D.Log("Social", "   Set to sun #" + i + " sprite name " + mStars[i].spriteName);
        }
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    public override void Update()
    {
        base.Update();
        if (NGUITools.GetActive(mLoadingAnimation.gameObject))
        {
            loadingRotation = mLoadingAnimation.transform.localRotation.eulerAngles;
            // Rotates in 30-degree steps about ten times a second: at time 1.26, round(12.6) = 13,
            // giving z = -390.
            loadingRotation.z = -30*Mathf.RoundToInt(Time.time*10);
            mLoadingAnimation.transform.localRotation = Quaternion.Euler(loadingRotation);
        }
    }

    protected override void PrepareBindings()
    {
        // Each view property is fed from the named view model member whenever that member raises a
        // change.
        Bind(() => AvailableHelp, model => model.AvailableHelpCount);
        Bind(() => StarsBackAvailable, vm => vm.StarsBackAvailable);
        Bind(() => IsAtFriend, vm => vm.IsAtFriend);
        Bind(() => UserIconAvailable, vm => vm.UserIconAvailable);
        Bind(() => Loading, vm => vm.IsLoading);
        Bind(() => UserTexture, vm => vm.UserTexture);
        Bind(() => UserName, vm => vm.NameText);
    }
}
