/// <summary>
/// State ids of the training centre map item (see TrainingCenterState): the lesson is over and
/// its result waits to be taken.
/// </summary>
public enum DLFTrainingCenterState
{
    ResultsAvailable = TrainingCenterState.LEARNING_COMPLETED_STATE
}
