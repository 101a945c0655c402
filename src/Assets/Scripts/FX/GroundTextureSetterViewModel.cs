/*
 * Supplies the ground texture name and tile size for the archipelago the navigation service
 * currently reports.
 */
using UnityEngine;

namespace Assets.Scripts.FX
{ 
    internal class GroundTextureSetterViewModel : ViewModelBase
    {
        private Renderer[] _renderers;

        public GroundTextureSetterViewModel(IServiceContainer container, IViewModelFactory factory)
			: base(container, factory)
        {
        }

        public Renderer[] Renderers
        {
            get { return _renderers; }
            set { _renderers = value; }
        }

        /// <summary>
        /// This is resolved again on each read, so TileSize and GroundTextureName follow navigation
        /// changes without any caching or invalidation.
        /// </summary>
        private ArchipelagoDefinition ArchipelagoDefinition
        {
            get
            {
                string archName = Use<INavigationService>().CurrentArchipelago;
                return Use<IDataCenter>().Definitions.Archipelagos[archName];
            }
        }

        public float TileSize
        { 
            get { return ArchipelagoDefinition.TileSize; }
        }

        public string GroundTextureName
        { 
            get { return ArchipelagoDefinition.GroundTextureName; }
        }
    }
}
