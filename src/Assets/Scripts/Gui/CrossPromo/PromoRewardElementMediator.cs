/*
 * Shows a single reward entry inside the reward dialog's list. Each bound view model property
 * writes straight into a widget: title and amount labels, the icon texture id, the icon size and
 * position, and whether the glow is visible. Clicking the entry opens an info dialog with the
 * received reward's description.
 */
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.Gui.Dialog;
using UnityEngine;

namespace Assets.Scripts.Gui.CrossPromo
{
    [Garsatia.Gui.PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(PromoRewardElementMediator), "PromoRewardElement")]
    internal class PromoRewardElementMediator : ViewBaseForViewModel<PromoRewardElementViewModel>
    {
        [SerializeField]
        private UILabel _titleLabel;

        [SerializeField]
        private UILabel _ammountLabel;

        [SerializeField] 
        private TextureLoaderMediator _iconTextureLoader;

        [SerializeField]
        private UITexture _iconTexture;

        [SerializeField]
        private UISprite _glowSprite;

        private string _iconId;

        public override ViewType ViewType {
            get { return ViewType.ChildComponent; }
        }

        public void Start() {
            // The click source is the UIButton on this entry's own game object, not one of the
            // serialized child widgets.
            Events.Map(GetComponent<UIButton>().onClick, OnInfoClick);
        }

        protected override void PrepareBindings() {
            Bind(()=>TitleText, vm=>vm.TitleText);
            Bind(()=>AmmountText, vm=>vm.AmmountText);
            Bind(()=>IconId, vm=>vm.IconId);
            Bind(()=>Size, vm=>vm.Size);
            Bind(()=>IconPosition, vm=>vm.IconPosition);
            Bind(()=>EnableGlow, vm=>vm.EnableGlow);
        }

        public string TitleText {
            get { return _titleLabel.text; }
            set { _titleLabel.text = value; }
        }

        public string AmmountText {
            get { return _ammountLabel.text; }
            set { _ammountLabel.text = value; }
        }

        /// <summary>
        /// Unlike the dialogs, which load icons from a URL, this loads the texture by id whenever
        /// the id changes.
        /// </summary>
        public string IconId {
            get { return _iconId; }
            set {
                _iconId = value;
                _iconTextureLoader.LoadTexture(value);
            }
        }

        /// <summary>
        /// The position is local to the icon's parent, so it moves the icon within the entry rather
        /// than moving the entry itself.
        /// </summary>
        public Vector3 IconPosition {
            get { return _iconTexture.transform.localPosition; }
            set { _iconTexture.transform.localPosition = value; }
        }

        /// <summary>
        /// Glow state is the sprite object's own active flag, so reading it back gives what was
        /// last set, even if a parent is inactive.
        /// </summary>
        public bool EnableGlow
        {
            get { return _glowSprite.gameObject.activeSelf; }
            set { _glowSprite.gameObject.SetActive(value); }
        }

        /// <summary>
        /// The icon is always square: setting 64 gives a 64 by 64 texture, and the getter reports
        /// only the width.
        /// </summary>
        public int Size {
            get { return _iconTexture.width; }
            set {
                _iconTexture.width = value;
                _iconTexture.height = value;
            }
        }

        private void OnInfoClick() {
            // The description comes from the current view model at click time, not from a value
            // cached at bind time.
            Use<IInfoDialogService>().ShowInfoDialog(ViewModel.RecievedReward.Description);
        }
    }
}
