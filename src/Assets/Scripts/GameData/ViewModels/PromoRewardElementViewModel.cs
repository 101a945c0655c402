/*
 * Turns one received reward into display fields for a reward row: title, amount text, icon id,
 * icon size, icon offset and glow. Assigning RecievedReward computes all the fields at once and
 * then raises a change for each. Size and offset depend on the reward type, and a random egg is
 * handled as a separate item case.
 */
using System.Linq.Expressions;
using Assets.Scripts.Rewards;
using UnityEngine;

namespace Assets.Scripts.GameData.ViewModels
{
    class PromoRewardElementViewModel : ViewModelBase
    {
        private RecievedReward _recievedReward;

        public PromoRewardElementViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public string TitleText { get; private set; }
        public string AmmountText { get; private set; }

        public string IconId { get; private set; }

        public int Size { get; private set; }
        public Vector3 IconPosition { get; private set; }

        public bool EnableGlow { get; private set; }

        public RecievedReward RecievedReward
        {
            get { return _recievedReward; }
            set
            {
                // Fields are recomputed only when a different reward is assigned. This check also
                // stops the assignment inside Initialize from recursing.
                if (_recievedReward != value)
                {
                    _recievedReward = value;
                    Initialize(_recievedReward);
                }
            }
        }

        private void Initialize(RecievedReward recievedReward)
        {
            TitleText = recievedReward.GetName();
            IconId = recievedReward.GetThumbIconId();

            // An amount of zero or less shows no text; for example, 0 gives an empty string, while
            // 5 is formatted by ToolHelper.
            AmmountText = recievedReward.Amount > 0 ? ToolHelper.StringifyValue(recievedReward.Amount, null) : string.Empty;

            // The value equals _recievedReward at this point, so the setter's check makes this
            // assignment do nothing.
            RecievedReward = recievedReward;
            Size = GetSize(recievedReward);
            IconPosition = GetPosition(recievedReward);
            EnableGlow = GetEnableGlow(recievedReward);

            Invalidate();
        }

        private bool GetEnableGlow(RecievedReward recievedReward)
        {
            // Glow is on for every non-item reward and for random eggs, so only ordinary items
            // show without it.
            return recievedReward.RewardType != RewardType.ITEM || recievedReward.IsRandomEgg;
        }

        /// <summary>
        /// Only items are moved down: 22 units for a normal item and 15 for a random egg. Every
        /// other type, listed or not, stays at zero.
        /// </summary>
        private Vector3 GetPosition(RecievedReward recievedReward)
        {
            switch (recievedReward.RewardType)
            {
                case RewardType.EXPERIENCE:
                case RewardType.GAME_BALANCE:
                case RewardType.REAL_BALANCE:
                case RewardType.FOOD:
                case RewardType.ESSENCE:
                case RewardType.ENERGY:
                case RewardType.BATTLE_POINTS:
                case RewardType.MATERIAL:
                    return Vector3.zero;

                case RewardType.ITEM:
                    if (recievedReward.IsRandomEgg)
                    {
                        return Vector3.down * 15;
                    }
                    return Vector3.down * 22;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Size by type: 70 for experience, both balances, food, energy and battle points; 100 for
        /// essence, material and any unlisted type; 120 for an item; 110 for a random egg.
        /// </summary>
        public int GetSize(RecievedReward recievedReward)
        {
            switch (recievedReward.RewardType)
            {
                case RewardType.EXPERIENCE:
                case RewardType.GAME_BALANCE:
                case RewardType.REAL_BALANCE:
                case RewardType.FOOD:
                case RewardType.ENERGY:
                case RewardType.BATTLE_POINTS:
                    return 70;

                case RewardType.ESSENCE:
                case RewardType.MATERIAL:
                    return 100;

                case RewardType.ITEM:
                    if (recievedReward.IsRandomEgg)
                    {
                        return 110;
                    }

                    return 120;
            }

            return 100;
        }

        /// <summary>
        /// Runs last in Initialize, so listeners read the fully updated values.
        /// </summary>
        private void Invalidate()
        {
            PropertyChanged(() => TitleText);
            PropertyChanged(() => AmmountText);
            PropertyChanged(() => IconId);
            PropertyChanged(() => Size);
            PropertyChanged(() => IconPosition);
            PropertyChanged(() => EnableGlow);
        }
    }
}
