/*
 * Builds a lookup of skill definitions keyed by the id strings of a config hash. Each entry is
 * deserialized and gets its numeric SkillId from its key.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DLFSkillsDefinition : BaseDefinition
{
    public DLFSkillsDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public Dictionary<string, DLFSkillDefiition> Skills { get; private set; }

    private void Parse(AJSValue hash)
    {
        Skills = new Dictionary<string, DLFSkillDefiition>();

        var skillsHash = hash;
        var properties = skillsHash.GetPropertyNames();
        foreach (var skillId in properties)
        {
            var skill = Utils.JsonUtils.Deserialize<DLFSkillDefiition>(skillsHash[skillId]);
            // The key must be an integer string, because Convert.ToInt32 throws on anything else
            // and the parse stops there.
            skill.SkillId = Convert.ToInt32(skillId);
            Skills.Add(skillId, skill);
        }
    }
}
