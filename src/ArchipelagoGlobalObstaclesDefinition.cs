/*
 * Parses a two-level hash whose keys are numbers into nested dictionaries of ints, keyed first by
 * the outer property name and then by the inner one.
 */
using System;
using System.Collections.Generic;

public class ArchipelagoGlobalObstaclesDefinition : BaseDefinition
{
    public ArchipelagoGlobalObstaclesDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Rows = new Dictionary<int, Dictionary<int, int>>();
        Parse(hash);
    }

    public Dictionary<int, Dictionary<int, int>> Rows { get; private set; }

    private void Parse(AJSValue hash)
    {
        var rowNames = hash.GetPropertyNames();
        var parsedRows = new Dictionary<int, Dictionary<int, int>>();
        foreach (string row in rowNames)
        {
            var hashRow = hash[row];
            var dict = new Dictionary<int, int>();
            foreach (string property in hashRow.GetPropertyNames())
            {
                // Property names must be integer text, or Convert.ToInt32 throws. Example: {"3":
                // {"5": 2}} becomes Rows[3][5] = 2.
                dict.Add(Convert.ToInt32(property), hashRow[property].AsInt);
            }
            parsedRows.Add(Convert.ToInt32(row), dict);
        }

        // Rows is replaced only after every row has parsed, so a failure partway leaves the empty
        // dictionary set by the constructor.
        Rows = parsedRows;
    }
}
