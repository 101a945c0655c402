/*
 * Backs the crop-planting dialog for one farm. Init sets the farm and an optional crop type, then
 * calls per crop check affordability and send the plant action. Costs come from the farm
 * definition's CropsCost table keyed by crop type id, so an id missing from that table throws
 * KeyNotFoundException in the cost lookups.
 */
#region

using System.Collections.Generic;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

#endregion

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogCropSelectionViewModel : ViewModelBase
    {
        public DialogCropSelectionViewModel(Container container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public FarmMapObjectModel Farm { get; private set; }

        public string CropTypeId { get; private set; }

        /// <summary>
        /// Casts the farm definition to FarmDefinition and asks the player model whether this
        /// crop's cost can be paid.
        /// </summary>
        private bool CanBayCrop(string typeId)
        {
            return this.Use<IDataCenter>()
                .PlayerModel.CanBuy(((FarmDefinition)Farm.Definition).CropsCost[typeId]);
        }
        
        public string GetEventId(string typeId)
        {
            return string.Format("plant_crop_{0}", typeId);

        }

        /// <summary>
        /// Only when the crop is affordable does it send plant_crop with the farm item id and crop
        /// type, log a user event and return true; otherwise it sends nothing and returns false.
        /// </summary>
        public bool TryBuyCrop(string typeId)
        {
            if (CanBayCrop(typeId))
            {
                var parameters = new Dictionary<string, object> {{"farm_id", Farm.ItemId}, {"type_id", typeId}};
                
                Debug.Log ("We can and try cropping: " + typeId + " farm id: " + Farm.ItemId);
                
                this.Use<ISharedController>().OnAction ("plant_crop", parameters);
				
				UserEventLog.LogEvent(UserEventType.plant_crop, null, typeId);
                
                Debug.Log ("Cropped into farm: " + typeId + " farm id: " + Farm.ItemId);

                return true;
            }
            
            Debug.Log ("We CANT crop: " + typeId + " farm id: " + Farm.ItemId);
            return false;
        }

        public string CropCostValueType(string typeId)
        {
            // Reports real_balance when the cost has any real-balance part, else game_balance, so
            // a cost with both parts is labelled real_balance.
            return CropCost(typeId).Get ("real_balance") > 0 ? "real_balance" : "game_balance";
        }
        
        public GameCurrency CropCost(string typeId)
        {
            return (Farm.Definition as FarmDefinition).CropsCost [typeId];
        }
        

        public void Init(FarmMapObjectModel _farm, string _cropTypeId = null)
        {
            Farm = _farm;
            CropTypeId = _cropTypeId;
        }
    }
}
