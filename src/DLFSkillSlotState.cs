/// <summary>
/// Slot state with OPENED as zero, so a default value reads as opened.
/// </summary>
public enum DLFSkillSlotState
{
    OPENED = 0,
    CLOSED = 1
}
