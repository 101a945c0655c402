/*
 * Reports counts by name either as a list or as a dictionary keyed by name.
 */
using System.Collections.Generic;

public interface IDifference
{
    List<CountByName> GetCountByName();

    Dictionary<string, MemCount> GetCountByNameDictionary();
}
