/// <summary>
/// Receives the DropDownValue chosen from a drop-down button.
/// </summary>
public interface IDropDownButtonScenarioAcceptor
{
    void AcceptDropDownResult(DropDownValue result);
}
