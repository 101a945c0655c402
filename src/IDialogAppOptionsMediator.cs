/// <summary>
/// The options dialog (music and sound, notifications, language, user id, buy confirmation),
/// whatever platform view shows it.
/// </summary>
public interface IDialogAppOptionsMediator
{
}
