/*
 * Loads a dragon preview through the required PreviewLoader and configures the loaded object in
 * the InitPreview callback. SetDragon stores the definition and armor in fields because the
 * callback reads them later. If an armor is set and the preview has an Armored component, the
 * armor set is applied; otherwise the Creature gets a fixed growth and is evolved when the stored
 * dragon model has evolved.
 */
using UnityEngine;

[RequireComponent(typeof(PreviewLoader))]
public class DragonPreviewMediator : MonoBehaviour
{
    private PreviewLoader mPreviewLoader;
    private DragonObjectModel mDragon;
    private DragonDefinition mDragonDef;
    private ArmorDefinition mArmorDef;

    public void SetDragon(DragonDefinition _dragonDef, ArmorDefinition _armorDef = null, bool _shouldUnload = false)
    {
        // Armor is dropped when armor display is off in player preferences or the dragon has no
        // armor model, which sends InitPreview down the simple-preview path.
        if (!PlayerPreferences.ShowArmor || !_dragonDef.HasArmorModel)
        {
            _armorDef = null;
        }

        if (mPreviewLoader == null)
        {
            // Looked up on first use, so SetDragon works whenever it is first called.
            mPreviewLoader = GetComponent<PreviewLoader>();
        }

        mDragonDef = _dragonDef;
        mArmorDef = _armorDef;
        mPreviewLoader.Load(mDragonDef.DragonPrefabName, mDragonDef, _shouldUnload, InitPreview, false, DragonPreview.QuadType.ARMORED_DRAGON,false,Constants.PreviewBattleBackgroundColor);
    }

    public void SetDragon(DragonObjectModel _dragon, ArmorDefinition _armorDef = null, bool _shouldUnload = false)
    {
        // Kept so InitSimplePreview can check the evolution counter; the definition-only overload
        // leaves this field unchanged.
        mDragon = _dragon;
        var dragonDef = _dragon.Definition;
        SetDragon(dragonDef, _armorDef, _shouldUnload);
    }

    private void InitPreview(UnityEngine.GameObject _preview)
    {
        var _armored = _preview.GetComponent<Armored>();
        // Armor is applied only when both an armor definition is stored and the loaded object has
        // an Armored component; otherwise the plain creature setup runs.
        if (mArmorDef == null || _armored == null)
        {
            InitSimplePreview(_preview.GetComponent<Creature>());
        }
        else
        {
            WearDragonHelper.UpdateArmor(_preview, mArmorDef.SetUrl);
        }
    }

    private void InitSimplePreview(Creature _creaure)
    {
        if(_creaure == null)
            return;

        _creaure.Grow = DragonObjectView.LevelToGrow(6);

        // Without a stored model the creature is never evolved, so a preview set only from a
        // definition stays unevolved.
        if (mDragon != null)
            if (mDragon.EvolutionCounter > 0)
            {
                _creaure.Evolve();
            }

    }

    public void ClearPreview()
    {
        if (mPreviewLoader != null)
        {
            mPreviewLoader.Uninit();
        }
    }

    private float CalcGrowScale()
    {
        if (mDragon == null)
        {
            return 1;
        }

        return DragonObjectView.LevelToGrow(mDragon.Level);
    }
}
