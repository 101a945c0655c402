/*
 * Backs the dialog for a dragon obstacle on the map. Init stores the model and its definition cast
 * to DragonObstacleDefinition, then picks the helper title and description. Plain obstacles get
 * fixed keys, while ruins get a breed or nursery description and their own name as the title.
 * UpdateState re-announces those two texts. The other members read the player's balance, resources
 * and resource icons live, and format the time left until the model's state expires.
 */
using System.Linq.Expressions;
using Scripts.Common;


namespace Assets.Scripts.GameData.ViewModels
{
    public sealed class DialogObstacleCleanDragonViewModel : ViewModelBase
    {

        public void UpdateState()
        {
            // Both helper texts are re-announced so bound views pick up values set after Init.
            PropertyChanged(() => HelperDescription);
            PropertyChanged(() => HelperTitle);
        }

        public DragonObstacleMapObjectModel Model { get; private set; }

        public DragonObstacleDefinition ReferencedDefinition { get; private set; }

        public DialogObstacleCleanDragonViewModel (Container container, IViewModelFactory factory) : base (container, factory)
        {
        }

        public void Init (DragonObstacleMapObjectModel model)
        {
            Model = model;
            // The cast throws if the model's definition is not a DragonObstacleDefinition.
            ReferencedDefinition = (DragonObstacleDefinition)Model.Definition;
            
            if(!ReferencedDefinition.IsRuin)
            {
                HelperDescription = "helper_obstacle_clean_description";
                HelperTitle = "obstacles";
            }
            else
            {
                // Any map item type other than "breed" falls through to the nursery description.
                var helperStr = ReferencedDefinition.MapItemType == "breed" ? "ruin_breed_helper_description" : "ruin_nursery_helper_description";
                HelperDescription = helperStr;
                HelperTitle = ReferencedDefinition.Name;
            }

        }

        public string GetRuinTimeLeftToSwitch
        {
            get
            {
                ITimeProvider timeProvider = _container.Use<ITimeProvider>();
                // The time left is the state expiry minus the current time, recomputed on every
                // read.
                return ToolHelper.StringifyTime(Model.StateExpiresDate - timeProvider.GetTime());
            }
        }

		public long Balance
		{
			get
			{
				return Use<IDataCenter> ().PlayerModel.GameBalance;
			}
		}

		public long ResourcesCount (string key)
		{
			return Use<IDataCenter> ().PlayerModel.Resources.Get (key);
		}

		public string IconKeyByResourceKey (string resourceId)
		{
			return Use <IDataCenter> ().Definitions.Resources.Resources[resourceId].IconId;
		}

        public string HelperDescription { get; set; }
        public string HelperTitle { get; set; }

	}
}
