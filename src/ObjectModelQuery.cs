/*
 * Runs chained queries over map object models. SetData stores the object pool and definitions
 * statically for every instance. GetMapObjects loads all objects into Result, and each filter such
 * as WithMapItemType narrows it.
 */
using System.Collections.Generic;

public class ObjectModelQuery
{
    private delegate bool FilterDelegate(IObjectModel _objectView);

    private static IGameObjectsPool mModels;
    private static Definitions mDefinitions;

    /// <summary>
    /// Per-query working set: GetMapObjects refills it in place, while filters replace it with a
    /// new list.
    /// </summary>
    private List<IObjectModel> mResult = new List<IObjectModel>();

    public Definitions Definitions
    {
        get { return mDefinitions; }
    }

    public static void SetData(IGameObjectsPool goModel, Definitions definitions)
    {
        mModels = goModel;
        mDefinitions = definitions;
    }

    public List<IObjectModel> Result
    {
        get { return mResult; }
    }

    public ObjectModelQuery GetMapObjects()
    {
        // Any earlier filtering is discarded before the reload.
        mResult.Clear();
        mResult.AddRange(mModels.GetObjects<IObjectModel>());
        return this;
    }

    public ObjectModelQuery WithMapItemType(string _mapItemType)
    {
        var results = Filter(delegate(IObjectModel _objectModel)
        {
            var def = _objectModel.DefinitionBase as MapObjectDefinition;
            return def != null && def.MapItemType == _mapItemType;
        });

        // Result now points to a new list, so a reference taken before this call still holds the
        // unfiltered items.
        mResult = results;

        return this;
    }

    private List<IObjectModel> Filter(FilterDelegate _filterDelegate)
    {
        var results = new List<IObjectModel>();

        foreach (var objectView in mResult)
        {
            // Null entries are dropped rather than passed to the filter.
            if (objectView == null)
            {
                continue;
            }
            if (_filterDelegate(objectView))
            {
                results.Add(objectView);
            }
        }
        return results;
    }
}
