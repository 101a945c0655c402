/*
 * Applies the current archipelago's ground texture and tiling value to the materials of a set of
 * renderers. The view reads both values from its GroundTextureSetterViewModel and pushes them once
 * in Start, or again whenever SetCurrentGroundTexture is called. Only shader properties that a
 * material actually has are written.
 */
using UnityEngine;
using System.Timers;
using Assets.Scripts.GameData.ViewModels;

namespace Assets.Scripts.FX
{
	internal class GroundTextureSetter : ViewBaseForViewModel<GroundTextureSetterViewModel>
    {
        /// <summary>
        /// Can be assigned in the inspector or replaced through SetRenderers.
        /// </summary>
        [SerializeField] private Renderer[] _renderers;

        public void Start()
		{
            SetCurrentGroundTexture();
        }

        public override ViewType ViewType
        {
            get { return ViewType.ChildComponent; }
        }

        public void SetCurrentGroundTexture()
        {
            if (_renderers == null || _renderers.Length == 0)
            {
                return;
            }

            // The texture is fetched once and then shared by every material. The early return
            // above skips this lookup when there is nothing to paint.
            var texture = Use<IResourceStorage>().Get<Texture>(ViewModel.GroundTextureName);
            foreach (Renderer renderer in _renderers)
            {
                if (renderer == null)
                {
                    continue;
                }

                // In Unity, reading renderer.materials gives this renderer its own material
                // instances, so shared materials on other objects are left unchanged.
                foreach (Material material in renderer.materials)
                {
                    if (material == null)
                    {
                        continue;
                    }

                    if (material.HasProperty("_GroundTex"))
                    {
                        material.SetTexture("_GroundTex", texture);
                    }

                    if (material.HasProperty("_Tile"))
                    {
                        material.SetFloat("_Tile", ViewModel.TileSize);
                    }
                }
            }
        }

        /// <summary>
        /// This only swaps the array; call SetCurrentGroundTexture afterwards for the new renderers
        /// to be painted.
        /// </summary>
        public void SetRenderers(Renderer[] renderers)
        {
            _renderers = renderers;
        }
    }
}
