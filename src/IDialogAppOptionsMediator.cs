/// <summary>
/// Marks the application options dialog.
/// </summary>
public interface IDialogAppOptionsMediator
{
}
