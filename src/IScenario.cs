using System;
using System.Collections.Generic;

/// <summary>
/// Сценарий. Вью модель из списка View у которой есть реализация T3IScenario.Scenario. В нем могут быть не по порядку
/// T3StepBase роадмап.
/// </summary>
public interface IScenario : IDisposable , IView
{
    /// <summary>
    /// Type of the view model this scenario belongs to. Services can look scenarios up by it.
    /// </summary>
    Type VmType { get; }
    //В этом методе определяется сценарий, то есть список шагов последовательно.
    //T3StepBase. Шаг это обертка над любым поп-апом, тултипом или другим целевым View.
    //коллбэк из шага нажимает на кнопку и ждет ее закрытия. После выполнения листинга идет zоружный дестроинг всего,
    //вью моделей. Текущие вью моделей удалять нельзя, иначе не сработает закрытие. Так что сначала делаем текущую
    //неактивной, затем дестроим остальные, затем текущую.
    IEnumerable<IScenarioStep> Scenario();
    /// <summary>
    /// интерфейс, который говорит, может ли вьюха, в данный момент, быть закрыта.
    /// </summary>
    bool CanDestroyView(Type type);
}
