/*
 * Stores a table of integers parsed from a JSON list of lists. Rows are indexed by number of
 * elements minus one, and columns by evolution counter. The table returns the spray essence count
 * for a cell, or 0 when the cell is outside the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class EvolutionSprayEssences
{
    List<List<int>> _settings;
    public EvolutionSprayEssences(AJSValue settings)
    {
        _settings = new List<List<int>>();

        List<AJSValue> listOfJsonValue = settings.ToList();
        foreach (var jsonValue in listOfJsonValue)
        {
            List<int> deserrialized = new List<int>();
            List<AJSValue> valueList = jsonValue.ToList();
            foreach (var intValue in valueList)
            {
                deserrialized.Add(intValue.AsInt);
            }
            _settings.Add(deserrialized);
        }
    }

    /// <summary>
    /// Negative arguments throw ArgumentException. For example, (2, 3) reads _settings[1][3]. The
    /// result is 0 when numElements exceeds the row count or evolutionCounter is past the end of
    /// its row.
    /// </summary>
    public int GetSprayEssencesNumber(int numElements, int evolutionCounter)
    {
        if (numElements < 0 || evolutionCounter < 0)
            throw new ArgumentException("Params can not be less then 0");

        if (_settings.Count < numElements || _settings[numElements - 1].Count <= evolutionCounter)
            return 0;

        return _settings[numElements - 1][evolutionCounter];
    }
}
