/*
 * Holds the state of the amulet crafting dialog for one forge object. State selects the dialog
 * mode, ForgeModel supplies the craft and its timing, and helpers turn speedup times into
 * remaining time and progress. SetTimeLeft must run before CountProgress or GetHours, which read
 * the stored TimeLeft. Crafting and clicking go to shared logic commands keyed by the forge's item
 * id.
 */
using System;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogAmuletCraftProcessViewModel : ViewModelBase
    {
        private ForgeMapObjectModel _forgeMapObjectModel;
        public EState State;

        public DialogAmuletCraftProcessViewModel(Container container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public int AmuletId { get; set; }
        public AmuletDefinition AmuletDef { get; set; }

        public ForgeMapObjectModel ForgeModel
        {
            get { return _forgeMapObjectModel; }
            set
            {
                _forgeMapObjectModel = value;
                // Assigning the forge also resolves the amulet from the craft's TypeId, so the
                // value must be non-null because its Craft is read at once.
                AmuletDef = Use<IDataCenter>().Definitions.Amulets.GetAmulet(ForgeModel.Craft.TypeId);
            }
        }

        public double TimeLeft { get; private set; }

        public void SetTimeLeft(SpeedupTime time)
        {
            TimeLeft = time.Expire - time.Current;
        }

        public bool IsInReady()
        {
            return State == EState.Ready;
        }

        public bool IsInProcess()
        {
            return State == EState.InProcess;
        }

        public bool IsInInfo()
        {
            return State == EState.Info;
        }

        public bool IsInCommence()
        {
            return State == EState.Commence;
        }

        public bool IsProposeWearOnReady { get; set; }

        public double CountTimeLeft()
        {
            // Time until the forge state expires, computed as the raw difference divided by 1000.
            return (ForgeModel.StateExpiresDate - Use<ITimeProvider>().GetTime()) / 1000.0;
        }

        public float CountProgress(SpeedupTime time)
        {
            // Fraction done since the state started. Example: a start of 0, an expire of 100 and a
            // stored TimeLeft of 25 give 1 - 25/100 = 0.75.
            return (float) (1 - TimeLeft / (time.Expire - ForgeModel.StateStartDate));
        }

        public float GetTimeleft(SpeedupTime time)
        {
            return (float) (time.Expire - time.Current);
        }

        public int GetHours()
        {
            // Adds one to ToolHelper's hour count for TimeLeft.
            return ToolHelper.GetHours(TimeLeft) + 1;
        }

        public IPlayerModel GetPlayerModel()
        {
            return Use<IDataCenter>().PlayerModel;
        }

        public void DoSharedLogicAmuletCraft(Action<ObjectModelStateChangedEvent> action)
        {
            // The handler is attached before the command is issued, so it is already in place when
            // the state changes.
            ForgeModel.OnStateIdChanged += action;
            SharedLogicCommands.BuyNextState(ForgeModel.ItemId, ForgeModel.StateId, ForgeModel.TypeId);
        }

        public void DoSharedLogicClickOnForge()
        {
            SharedLogicCommands.Click(ForgeModel.ItemId);
        }

        #region Nested type: EState

        public enum EState
        {
            None,
            Commence,
            InProcess,
            Ready,
            Info
        }

        #endregion
    }
}
