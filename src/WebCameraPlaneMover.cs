/// <summary>
/// Web zoom settings: zoom speed 8 and field of view from 25 to 45, starting at 45. ScreenInch
/// always reports a fixed 27 whatever the device.
/// </summary>
public class WebCameraPlaneMover : CameraPlaneMover
{
    float fixedScreenInch = 27f;

    WebCameraPlaneMover()
    {
        _settings.ZoomSpeed = 8f;

        _settings.MinFov = 25f;
        _settings.MaxFov = 45f;
        _settings.DefaultFov = 45f;
    }

    public override float ScreenInch {
        get {
            return fixedScreenInch;
        }
    }
}
