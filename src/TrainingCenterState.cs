/// <summary>
/// Integer codes for training center states, compared against the model's StateId.
/// </summary>
public class TrainingCenterState
{
    public const int IDLE_STATE = 2;
    public const int LEARNING_STATE = 3;
    public const int LEARNING_COMPLETED_STATE = 4;
}
