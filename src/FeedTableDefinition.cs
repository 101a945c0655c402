/*
 * Reads a JSON array into FeedTable as integers, keeping their order.
 */
using System.Collections.Generic;

public class FeedTableDefinition : BaseDefinition
{
    public FeedTableDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, null, generator)
    {
        Parse(hash);
    }

    public List<int> FeedTable { get; private set; }

    private void Parse(AJSValue hash)
    {
        FeedTable = new List<int>();

        var feedTableHash = hash.ToList();
        foreach (var feedHash in feedTableHash)
        {
            // Elements for which ConvertToNullable returns null are skipped instead of left as
            // gaps, so later values move to lower indexes.
            var feedValue = this.ConvertToNullable<int>(feedHash);
            if (feedValue != null)
            {
                FeedTable.Add(feedValue.Value);
            }
        }
    }
}
