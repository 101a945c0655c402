/*
 * Fills the info panel for a stored amulet with its effect descriptions and the insert label, and
 * exposes the select button's click list to the owner.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


public class StoreAmuletScrollInfoMediator : MonoBehaviour, IStoreScrollInfoMediator
{
    [SerializeField]
    UILabel mInfo;

    [SerializeField]
    ColoredButton mSelectButton;

    [SerializeField]
    UILabel mSelectButtonLabel;

    public UILabel SelectButtonLabel { get { return mSelectButtonLabel; } }
    public List<EventDelegate> OnSelectClicked { get { return mSelectButton.onClick; } }

    public void Init(AmuletDefinition _item)
    {
        // A null definition leaves the labels as they were.
        if (_item == null)
            return;

        mInfo.text = _item.Effects.GetEffectsDescriprionsList();
        mSelectButton.Text = Locale.Instance.GetString("amulet_insert");
    }
}
