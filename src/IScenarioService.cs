using System;

/// <summary>
/// Прототип T3IScenarioService. Созадет сценарии и уничтожает их. В Current хранится текущий сценарий.
/// Он любопытный по природе, поэтому при его уничтожении вызывает T3IScenario.OnDestroyView
/// для каждого вложенного сценария. При этом все сценарии уничтожают только свои
/// T3IScenarioStep.View.
/// </summary>
public interface IScenarioService :  IViewService, IResettable
{

    //В случае успешного создания сценария, нужно заново его вызвать.
    void OnViewCreated(ViewBase res);
    //Реакция на закрытие вью.
    void OnViewDestroyed(ViewBase dialogToClose);
    //Запускается сценарий. Если в сценарии нет ни одного шага, то он не запускается.
    void StartScenario(IScenario view);

    /// <summary>
    /// The type must be a ViewBase that is also an IScenario. The view model is optional and
    /// defaults to null.
    /// </summary>
    void StartScenario<T>(IViewModel viewModle = null) where T : ViewBase, IScenario;

    //Проверяет сценарий на готовность.
    bool ScenarioIsReady(Type type);
    //Ручной вызов проверки на кастомное условие
    void CheckCustomCondition();
    /// <summary>
    /// Принуидтельная деактивация сценария.
    /// </summary>
    void StopScenario<T>();
}
