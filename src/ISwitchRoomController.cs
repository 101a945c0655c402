/// <summary>
/// Single method that switches the room to the given hybrid user id.
/// </summary>
public interface ISwitchRoomController : IServiceBase
{
    void SwitchRoom( Guilds.Models.UserId hybridId );
}
