/*
 * Builds a lookup of super skill definitions keyed by the config's id strings. Each entry is
 * deserialized and its SkillId is set from the parsed key.
 */
using System.Collections.Generic;

public class DLFSuperSkillsDefinition : BaseDefinition
{
    public DLFSuperSkillsDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public Dictionary<string, DLFSuperSkillDefinition> SuperSkills { get; private set; }

    private void Parse(AJSValue hash)
    {
        SuperSkills = new Dictionary<string, DLFSuperSkillDefinition>();

        var skillsHash = hash;
        var properties = skillsHash.GetPropertyNames();
        foreach (var skillId in properties)
        {
            var skill = Utils.JsonUtils.Deserialize<DLFSuperSkillDefinition>(skillsHash[skillId]);
            // int.Parse throws on a non-numeric key, which stops construction.
            skill.SkillId = int.Parse(skillId);
            SuperSkills.Add(skillId, skill);
        }
    }
}
