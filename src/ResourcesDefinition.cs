/*
 * Builds a keyed set of resource definitions from a hash whose entries each carry a resource_type.
 * The constructor has the generator create an essence or material definition per entry, sorts them
 * with SortFunction, then stores them by TypeId. The indexer and EnumerateEssences read that
 * dictionary afterwards.
 */
using System.Collections.Generic;

public class ResourcesDefinition : BaseDefinition
{
    public const string TYPE_ESSENCE  = "essence";
    public const string TYPE_MATERIAL = "material";

    //================================================================================

    public System.Collections.Generic.Dictionary<string, ResourceDefinition>  Resources { get; private set; }

    //================================================================================

    public ResourcesDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        List<ResourceDefinition> resourcesToSort = new List<ResourceDefinition>();

        foreach(string eachKey in hash.GetPropertyNames())
        {
            AJSValue eachData = hash[eachKey];

            // Any value other than the two type constants throws, so one bad entry fails
            // construction of the whole set.
            switch(eachData["resource_type"].AsString)
            {
                case TYPE_ESSENCE:
                    resourcesToSort.Add(_defGenerator.GenerateDefinition<EssenceDefinition>(eachKey, eachData));
                    break;

                case TYPE_MATERIAL:
                    resourcesToSort.Add(_defGenerator.GenerateDefinition<MaterialDefinition>(eachKey, eachData));
                    break;

                default:
                    throw new System.Exception("Unknown resource type for " + eachKey + ": " + eachData["resource_type"].AsString);
            }
        }

        resourcesToSort.Sort(SortFunction);

        Resources = new System.Collections.Generic.Dictionary<string, ResourceDefinition>();

        foreach(ResourceDefinition eachResource in resourcesToSort)
        {
            // Keyed by each definition's TypeId; assigning through the indexer means a repeated
            // TypeId keeps the later entry instead of throwing.
            Resources[eachResource.TypeId] = eachResource;
        }
    }

    // ================================================================================

    public ResourceDefinition this[string _resourceId]
    {
        get
        {
            ResourceDefinition rc;

            // A missing id throws with the id in its message rather than returning null.
            if(!Resources.TryGetValue(_resourceId, out rc))
            {
                throw new System.Exception("No resource with id: " + _resourceId);
            }

            return rc;
        }
    }

    // ================================================================================

    public IEnumerable<EssenceDefinition> EnumerateEssences()
    {
        foreach(var resourceDef in Resources.Values)
        {
            // Material definitions fail the as-cast and are skipped.
            var essenceDef = resourceDef as EssenceDefinition;
            if(essenceDef != null)
            {
                yield return essenceDef;
            }
        }
    }

    //========================

    private int SortFunction(ResourceDefinition a, ResourceDefinition b)
    {
        EssenceDefinition essenceA = a as EssenceDefinition;
        EssenceDefinition essenceB = b as EssenceDefinition;

        // Essences order by Elements ascending: Elements 2 against 3 gives -1, so the essence with
        // 2 comes first.
        if(essenceA != null && essenceB != null)
        {
            if(essenceA.Elements > essenceB.Elements)
            {
                return 1;
            }
            else if(essenceA.Elements < essenceB.Elements)
            {
                return -1;
            }

            return 0;
        }
        else if(essenceA != null)
        {
            // Only a is an essence here, so essences sort ahead of non-essence resources.
            return -1;
        }

        return 1;
    }
}
