/// <summary>
/// Интерфейс шагов в сценарии-мета вью. Типа экшен контроллера.
/// </summary>
public interface IScenarioStep
{
    //Вызов до закрытия вьюхе со стороны сценария.
    bool IsStepAffected(StepAffectCondition condition);
    //Саме вью.
    ViewBase View { get; }
    /// <summary>
    /// установка вью для контроллера типа "if". Делает деактивацию на близкое будущее.
    /// </summary>
    void SetViewForCondition(StepAffectCondition condition, ViewBase view);
}
