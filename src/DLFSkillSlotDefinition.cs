public class DLFSkillSlotDefinition
{
    public DLFSkillSlotDefinition(int _id, int _state, int _skillId)
    {
        this.Id = _id;
        // Only state 1 means unlocked; every other value maps to Unused.
        this.State = _state == 1 ?  DLFSkillSlotState.Unlocked : DLFSkillSlotState.Unused;
        this.SkillId = _skillId;
    }

    public int Id { get; set; }
    public DLFSkillSlotState State { get; set; }
    public int SkillId { get; set; }
}
