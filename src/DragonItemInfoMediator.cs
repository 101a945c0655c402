/*
 * Shows a dragon's icon, rarity and name by binding view-model properties to write-only setters,
 * which push values into the texture loader, the rarity widget and the labels. The getters return
 * defaults only so the bindings have something to read. Initialize forwards the name to the view
 * model, whose change notifications drive the setters.
 */
using System.Collections.Generic;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;
 
[PlatformSpecificView(RunPlatform.All, typeof(DragonItemInfoMediator), "DragonItemInfo")]
public class DragonItemInfoMediator : ViewBaseForViewModel<DragonItemInfoViewModel>
{
    [SerializeField]
    private TextureLoaderMediator TextureLoader;
    [SerializeField]
    private RarityRatingElement RarityRating;
    [SerializeField]
    private List<UILabel> DragonNameLabels = new List<UILabel>();

    protected override void PrepareBindings()
    {
        base.PrepareBindings();

        Bind(() => DragonIcon, x => x.DragonIcon);
        Bind(() => Rarity, x => x.Rarity);
        Bind(() => DragonName, x => x.DragonName);
    }

    public Rarity Rarity
    {
        get { return default(Rarity); }
        set { RarityRating.SetRarity(value); }
    }

    public string DragonIcon
    {
        get { return null; }
        set { TextureLoader.LoadTexture(value); }
    }

    private string[] DragonName
    {
        get { return null; }
        set
        {
            // Word i goes to label i. Extra labels get null and extra words are dropped, so three
            // words on two labels show only the first two.
            for (var i = 0; i < DragonNameLabels.Count; i++)
            {
                DragonNameLabels[i].text = i < value.Length
                    ? value[i]
                    : null;
            }
        }
    }

    public void Initialize(string dragonName)
    {
        ViewModel.Initialize(dragonName);
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }
}
