/*
 * Shows one player's name, level, avatar and member mark. Each property reads and writes its UI
 * element directly, and values arrive from UserPanelViewModel through the bindings made in
 * PrepareBindings.
 */
namespace GuildChat.uGUI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A player's avatar, name and level inside a guild chat card; the member mark shows for
    /// guild members.
    /// </summary>
    [MediatorUgui]
    public class UserPanelView : ViewBaseForViewModel<UserPanelViewModel>
    {
        /// <summary>
        /// All four must be assigned in the inspector, because the properties use them without null
        /// checks.
        /// </summary>
        [SerializeField] private Text nameLabel;
        [SerializeField] private Text levelLabel;
        [SerializeField] private RawImage avatar;
        [SerializeField] private GameObject memberMark;

        public override ViewType ViewType
        {
            get { return global::ViewType.ChildComponent; }
        }

        public string UserName
        {
            get { return nameLabel.text; }
            set { nameLabel.text = value; }
        }

        public string Level
        {
            get { return levelLabel.text; }
            set { levelLabel.text = value; }
        }

        public Texture Avatar
        {
            get { return avatar.texture; }
            set { avatar.texture = value; }
        }

        public bool IsMember
        {
            // This reports the mark's own active flag, not whether it is visible in the hierarchy.
            get { return memberMark.activeSelf; }
            set { memberMark.SetActive(value); }
        }

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            // The view model announces UserName, Level and Avatar together, and IsMember on its
            // own.
            Bind(() => UserName, vm => vm.UserName);
            Bind(() => Level, vm => vm.Level);
            Bind(() => Avatar, vm => vm.Avatar);
            Bind(() => IsMember, vm => vm.IsMember);
        }
    }
}
