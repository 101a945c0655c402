/// <summary>
/// Server environment the client connects to.
/// </summary>
public enum GameEviromentType
{
    PROD,
    DEMO,
    DEV,
    MOBILE_PROD,
    MOBILE_DEV,
    IOS_PROD,
    ANDROID_PROD,
    IOS_DEV,
    ANDROID_DEV,
    DEV2
}

/// <summary>
/// The bit comments show each side as a two-bit code; Center falls outside that code.
/// </summary>
public enum Orientation
{
    Right, // 00
    Top, // 01
    Left, // 10
    Bottom, // 11
    Center
}

public enum IosDialogType
{
    OkDialog,
    YesNoDialog
}

public enum MapItemType
{
    habitat,
    dragon_quest,
    amplifier,
    premium_breeding,
    dlf_training_center,
    obstacles,
    storage,
    buildings,
    farm,
    breed,
    nurcery,
    magic_lab,
    evolution
}

public enum MapSocialState
{
    LOCAL_MAP,
    FRIEND_MAP,
    STRANGER_MAP
}

public enum ObstacleItemState
{
    Idle,
    BeingProcessed,
    AwaitingAwardClick
}

/// <summary>
/// Only Idle allows normal operation; every other state blocks use until it is cleared.
/// </summary>
public enum ItemState
{
    BeingBuilt,           // Not operatable
    BuiltAndAwaitingClick,// Not operatable
    Idle,                 // A normal operating storage item
    Crafting,             // Not operatable
    CraftingFinishedAndAwaitingClick, // Not operatable
    UpgradeFinishedAndAwaitingClick//Item become nonOperatable after upgrad complete and Awaiting a click for take new level.

}

public enum TokenInfoElementState
{
    SimpleToken,
    MapItemToken,
    ImageSource
}
public enum ListChangedEvent
{
    Added,
    Removed,
    Sorted
}

/// <summary>
/// Where resource files are fetched from.
/// </summary>
public enum ResourcesOrigin
{
    RemoteFTP,
    RemoteHTTP,
    Local,
    RemoteCDN
}

/// <summary>
/// Render texture format chosen per platform.
/// </summary>
public enum PlatformRenderTextureFormat { Argb24,Rgba16};
