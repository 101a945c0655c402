/*
 * Shows an amulet effect's info text on a label found among this object's children, refreshing it
 * whenever Start or Init runs.
 */
using UnityEngine;
public class ArmorBuffComponent : MonoBehaviour {
    private ComplexLocalizedLabel mInfoLabel;
    private AmuletEffectData _mData;

    private void Start() {
        mInfoLabel = GetComponentInChildren<ComplexLocalizedLabel>();
        UpdateValues();
    }

    public void Init(AmuletEffectData data) {
        _mData = data;
        UpdateValues();
    }

    private void UpdateValues() {
        // Init may run before Start has found the label, so this returns early and Start later
        // applies the stored data.
        if(mInfoLabel == null) {
            return;
        }
        mInfoLabel.Init(_mData.Info);
    }
}
public struct AmuletEffectData {
    public string Info;
    public bool IsPositive;
    public AmuletEffectData(string info, bool isPositive = true){
        Info = info;
        IsPositive = isPositive;
    }
}
