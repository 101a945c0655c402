/*
 * Holds defaults and bounds for guild search filters: member counts, entry level and an
 * availability flag. The constructor passes the object and its hash to the IModelParser from the
 * service container. SerializedName attributes pair the properties with short key names; FindType
 * and AvailableOnly carry none.
 */
using UnityEngine;

using Guilds.Parsing;

public class GuildSearchOptionsDefinition : BaseDefinition, INotifyingEntity
{
    public GuildSearchOptionsDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
        : base(typeId, hash, generator)
    {
        container.Use<Guilds.Parsing.IModelParser>().ParseDef(this, hash);
    }

    public FindGuildType FindType { get; set; }
    /// <summary>
    /// Each member-count setting is a default plus min and max bounds; for example, min_mem_count
    /// goes with min_mem_count_min and min_mem_count_max.
    /// </summary>
    [SerializedName("min_mem_count")]
    public int MinimumMembersCountDefault { get; set; }
    [SerializedName("min_mem_count_min")]
    public int MinimumMembersCountMin { get; set; }
    [SerializedName("min_mem_count_max")]
    public int MinimumMembersCountMax { get; set; }
    [SerializedName("max_mem_count")]
    public int MaximumMembersCountDefault { get; set; }
    [SerializedName("max_mem_count_min")]
    public int MaximumMembersCountMin { get; set; }
    [SerializedName("max_mem_count_max")]
    public int MaximumMembersCountMax { get; set; }
    /// <summary>
    /// Entry level has a default and a minimum, but no max key.
    /// </summary>
    [SerializedName("min_entry_lvl")]
    public int MinimumEntryLevelDefault { get; set; }
    [SerializedName("min_entry_lvl_min")]
    public int MinimumEntryLevelMin { get; set; }

    public bool AvailableOnly { get; set; }
}
