/// <summary>
/// Handler called through OnBackButton when the back button is pressed.
/// </summary>
public interface IBackButtonHandler
{
    void OnBackButton();
}
