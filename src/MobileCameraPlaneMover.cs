/// <summary>
/// Mobile zoom settings: zoom speed 8 and field of view from 20 to 45, starting fully zoomed out at
/// 45.
/// </summary>
public class MobileCameraPlaneMover : CameraPlaneMover
{
    MobileCameraPlaneMover()
    {
        _settings.ZoomSpeed = 8f;

        _settings.MinFov = 20f;
        _settings.MaxFov = 45f;
        _settings.DefaultFov = 45f;
    }
}
