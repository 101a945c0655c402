using UnityEngine;

/// <summary>
/// Main interface for directing player to a map object, screen or location hint.
/// </summary>
public interface IQuestHintAction : IViewService, IModelService
{
    /// <summary>
    /// Should hint button be shown or not.
    /// </summary>
    bool NeedQuestHint { get; set; }

    /// <summary>
    /// Hint action.
    /// </summary>
    QuestHintCases QuestHintCase { get; set; }

    /// <summary>
    /// Settable, so each hint action can be given the pool it runs through.
    /// </summary>
    IQuestHintPool Pool { get; set; }

    /// <summary>
    /// Free-form parameters keyed by string. Values are untyped objects.
    /// </summary>
    System.Collections.Generic.Dictionary<string,object> Params { get; set; }
}
