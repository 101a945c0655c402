/// <summary>
/// States of a scene load: None, Loading, then Loaded or Fail.
/// </summary>
public enum LoadingSceneSate
{
    None,
    Loading,
    Loaded,
    Fail
}
