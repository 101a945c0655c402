public class DLFSkillSlotDefinition
{
    public DLFSkillSlotDefinition(int _id, int _state, int _skillId)
    {
        this.Id = _id;
        // Only state 1 means unlocked (OPENED); every other value maps to CLOSED.
        this.State = _state == 1 ?  DLFSkillSlotState.OPENED : DLFSkillSlotState.CLOSED;
        this.SkillId = _skillId;
    }

    public int Id { get; set; }
    public DLFSkillSlotState State { get; set; }
    public int SkillId { get; set; }
}
