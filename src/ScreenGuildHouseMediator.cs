/*
 * Drives the action screen for a guild house, with three raw UIButtons wired through Events.Map
 * instead of InitButton. The guild button opens the guilds dialog on the player's own guild, and
 * the info and move buttons forward to the inherited info and move handlers.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[ PlatformSpecificView( RunPlatform.All, typeof( ScreenGuildHouseMediator ), "ScreenGuildHouse" ) ]
public class ScreenGuildHouseMediator : ScreenMapObjectMediator
{
    ////Elements
    [SerializeField]
    UIButton GuildButton;

    [SerializeField]
    UIButton InfoButton;

    [SerializeField]
    UIButton MoveButton;


    ////Mediator methods
    public override void Init( IMapObjectView mapObjectView )
    {
        base.Init(mapObjectView);

        //Elements
        Events.Map( GuildButton.onClick, OnGuildButtonClick );
        Events.Map( InfoButton.onClick, OnInfoButtonClick );
        Events.Map( MoveButton.onClick, OnMoveButtonClick);      
    }

    void OnGuildButtonClick()
    {
        Use<IGuiManager>().CreateView<DialogGuildsMediator>().ViewModel.InitWithPlayersGuild();
    }
    
    void OnInfoButtonClick()
    {
        OnInfoClick();
    }

    void OnMoveButtonClick()
    {
        OnMoveClick();
    }

}
