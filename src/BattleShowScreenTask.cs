/// <summary>
/// Shows the battle loading screen in its waiting state, filled with the player's name and the
/// enemy name and both avatars. Stackable makes ContainerQueue start it at once instead of
/// deferring through the coroutine dispatcher.
/// </summary>
public class BattleShowScreenTask : ContainerTask
{
    public BattleShowScreenTask()
    {
    }

    public override QueueType QueueType
    {
        get
        {
            return QueueType.Stackable;
        }
    }

    public override void Start()
    {
        base.Start();
        
        IGuiManager guiManager = Container.Use<IGuiManager>();
        var dlg = guiManager.CreateLoadingDialog<DLFScreenBattleLoadingMediator>();
        string playerName = Container.Use<IDataCenter>().PlayerModel.Name;
        IStartBattleProxy startBattle = Container.Use<IStartBattleProxy>();
        
        dlg.Init(playerName, startBattle.EnemyName, startBattle.PlayerAvatar, startBattle.EnemyAvatar,
                 DLFScreenBattleLoadingMediator.ScreenState.WAITING_LOADING);
    }
}
