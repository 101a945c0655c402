/*
 * Backs the dialog shown when a dragon hatches. Init resolves the dragon, either by id from the
 * global pool or passed in directly, picks the definition to display, plays the egg crack sound
 * and decides whether the token sign appears. Most other members read from that definition or
 * model, so they can't be used before Init. The class also offers selling the dragon and
 * publishing a placing story.
 */
using UnityEngine;
using System.Linq.Expressions;
using Scripts.Common;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogHatchActionViewModel : ViewModelBase
    {
        private DragonObjectModel _dragon;
        private DragonDefinition _dragonDef;
        private bool _showTokenSign;

        public DialogHatchActionViewModel (Container container, IViewModelFactory factory) : base (container, factory)
        {
            
        }
        public  bool ShowTokenSign
        {
            get { return _showTokenSign; }
            set
            {
                _showTokenSign = value;
                // Raises a change notice so bound views refresh whenever the sign flag is set.
                PropertyChanged(() => ShowTokenSign);
            }
        }

        public void Init (int dragonId)
        {
            // The cast throws InvalidCastException if the id belongs to a model that is not a
            // DragonObjectModel.
            var dragon = (DragonObjectModel)Locator.GlobalModel.ModelsPool.GetObjectModel (dragonId);
            Init (dragon);
        }

        public void Init (DragonObjectModel dragon)
        {
            _dragon = dragon;
            // When RandomDragonTypeId is set, the display definition comes from that type instead
            // of the model's own definition, so the name, icon, elements and sell cost describe
            // the random result.
            _dragonDef = dragon.RandomDragonTypeId == null ? _dragon.Definition : _container.Use<IDataCenter>().Definitions.GetDragonDefinition (dragon.RandomDragonTypeId);
            // NeedShowRareElements is copied once at Init, so later changes to it don't reach
            // NeedToShareStory.
            NeedToShareStory = NeedShowRareElements;
            FxSoundManager.Instance.SoundManager.Play ("egg_crack_dragon", null, false);
            // The token sign shows only when placing this dragon type adds at least one token.
            ShowTokenSign = this.Use<ISharedLogicQuery>().Tokens.GetTokensAddedOnPlaceDragon(dragon.TypeId) > 0;
        }

        public DragonObjectModel DragonModel
        {
            get { return _dragon; }
        }

        public string DragonName 
        { 
            get { return _dragonDef.Name; } 
        }

        public int DragonElements
        {
            get { return _dragonDef.ElementTypes; }
        }

        public string DragonIconId
        {
            get { return _dragonDef.IconId; }
        }

        public bool ShowNewDragonWidget
        {
            get
            {
                // Returns false as soon as any pooled dragon shares the display definition's type.
                // For example, the first dragon of its kind gives true, provided the hatched
                // dragon itself is not yet in the pool.
                foreach (DragonObjectModel dragon in _container.Use<IDataCenter>().ModelsPool.Dragons)
                {
                    if (dragon.TypeId == _dragonDef.TypeId)
                        return false;
                }
                return true;
            }
        }

        public string SellingDragonText
        {
            get { return Locale.Get("sell_map_object_1", new object[] { DragonName }); }
        }

        public string CantSellDragonText
        {
            // This text is built with string.Format and does not go through the locale.
            get { return string.Format("Can't sell {0}", _dragonDef.TypeId); }
        }

        public long DragonSellCost
        {
            // Only the game_balance part of the definition's sell cost is returned.
            get { return _dragonDef.SellCost.Cost.Get("game_balance"); }
        }

        public bool NeedShowRareElements { get; private set; }

        public bool CanSellDragon
        {
            // Returns the inverse of the dragon's blocked flag.
            get { return !_dragon.IsBlocked; }
        }

        public bool NeedToShareStory { get; set; }

        public string RareBackgroundSpriteName
        {
            get
            {
                return _dragonDef.RareBackgroundSpriteName;
            }
        }

        public string RarePatternSpriteName
        {
            get
            {
                return _dragonDef.RarePatternSpriteName;
            }
        }

        public void SellDragon ()
        {
            // Sells by the model's item id together with the display definition's type id, which
            // is the random type when one was resolved.
            SharedLogicCommands.SellItem (_dragon.ItemId, _dragonDef.TypeId);
        }

        public void PublishPlacingStory()
        {
            // The story uses the model's own TypeId rather than the display definition's.
            PublishHelper.PublishStory(StreamReason.GET_DRAGON, _dragon.TypeId, true);
        }
    }
}
