/// <summary>
/// Internal callback that receives a gesture event encoded as a JSON string.
/// </summary>
internal interface GestureListener
{
    void OnGestureEvent(string eventJSON);
}
