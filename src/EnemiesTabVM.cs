/*
 * Exposes the player's tournament enemies, their user infos and the battle team to a tournament
 * tab. When the model reports changed enemies, the cached user infos are reloaded and an Enemies
 * change is raised. The user-info list is otherwise fetched lazily on first read. The model
 * subscription is removed in OnDispose.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.ViewModels;

public class EnemiesTabVM : DLFTournamentTabBaseViewModel
{
    private List<UserInfo> _enemiesUserInfoes;

    public EnemiesTabVM(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
        Use<IDataCenter>().PlayerModel.Tournament.Model.OnEnemiesChanded += ModelOnOnEnemiesChanded;
    }

    private void ModelOnOnEnemiesChanded()
    {
        GetEnemiesUserInfoes();
        PropertyChanged(() => Enemies);
    }

    public IEnumerable<DLFTournamentEnemyModel> Enemies
    {
        get { return Use<IDataCenter>().PlayerModel.Tournament.Model.Enemies; }
    }

    public List<UserInfo> EnemiesUserInfoes
    {
        get
        {
            if (_enemiesUserInfoes == null)
            {
                GetEnemiesUserInfoes();
            }
            return _enemiesUserInfoes;
        }
    }

    private void GetEnemiesUserInfoes()
    {
        // Passes the enemies' player ids to the info service, which returns users from its cache
        // or downloads them.
        _enemiesUserInfoes = Use<IInfoLoadingService>().GetUsersFromCacheOrDownload(Enemies.Select(e => e.PlayerID));
    }

    public List<int> BattleTeam { get { return Use<IDataCenter>().PlayerModel.BattleTeam; } }

    protected override void OnDispose()
    {
        Use<IDataCenter>().PlayerModel.Tournament.Model.OnEnemiesChanded -= ModelOnOnEnemiesChanded;
        base.OnDispose();
    }
}
