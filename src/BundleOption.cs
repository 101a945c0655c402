/// <summary>
/// Bundle handling options; each member carries a JsonValue attribute holding its own name as the
/// string form.
/// </summary>
public enum BundleOption
{
    [JsonValue("LoadOnStartMainScene")]
    LoadOnStartMainScene = 0,
    [JsonValue("LoadOnStartBattleScene")]
    LoadOnStartBattleScene = 1,
    [JsonValue("DoNotUnload")]
    DoNotUnload = 2,
    [JsonValue("Internal")]
    Internal = 3
}
