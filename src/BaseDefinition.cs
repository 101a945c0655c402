using Newtonsoft.Json;
using System;

public class BaseDefinition : IBaseDefinition
{
    #region Constants

    /// <summary>
    /// The constant's spelling is only its identifier; the JSON key it names is
    /// "accessible_version".
    /// </summary>
    private const string ACCEACCIBLE_VERSION_PROPERTY_NAME = "accessible_version";

    #endregion Constants

    #region Variables

    /// <summary>
    ///  Definition generator,
    /// </summary>
    protected IDefGenerator _defGenerator;

    #endregion Variables

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseDefinition"/> class with emty type type id.
    /// </summary>
    public BaseDefinition()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseDefinition"/> class with specified type type id.
    /// </summary>
    /// <param name='typeId'>
    /// Type identifier.
    /// </param>
    public BaseDefinition(string typeId)
    {
        TypeId = typeId;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseDefinition"/> class with specified type id and parsed defenition.
    /// </summary>
    /// <param name='typeId'>
    /// Type identifier.
    /// </param>
    /// <param name='hash'>
    /// Parsed json hash.
    /// </param>
    public BaseDefinition(string typeId, AJSValue hash, IDefGenerator defGenerator)
    {
        _defGenerator = defGenerator;

        TypeId = typeId;

        // A null hash leaves Category and AccessibleVersion null, Filter null and Weight 0, unlike
        // the parsed defaults below.
        if (hash == null)
        {
            return;
        }

        Category = hash.HasProperty("category") ? hash["category"].AsString : null;
        // A missing "filter" falls back to "all" and a missing "weight" to 0.
        Filter = hash.HasProperty("filter") ? hash["filter"].AsString : "all";
        Weight = hash.HasProperty("weight") ? hash["weight"].AsInt : 0;
        AccessibleVersion = ParseAccessibleVersion(hash);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the type identifier.
    /// </summary>
    /// <value>
    /// The type identifier.
    /// </value>
    [JsonIgnore]
    public string TypeId { get; private set; }

    /// <summary>
    /// Gets the spawn weight.
    /// </summary>
    /// <value>
    /// The weight.
    /// </value>
    [JsonIgnore]
    public int Weight { get; private set; }

    /// <summary>
    /// Gets the category identifier.
    /// </summary>
    /// <value>
    /// The category.
    /// Category identifier.
    /// </value>
    [JsonIgnore]
    public string Category { get; private set; }

    /// <summary>
    /// Gets the filter identifier.
    /// </summary>
    /// <value>
    /// The filter.
    /// Id of filter for storage categories.
    /// </value>
    [JsonIgnore]
    public string Filter { get; set; }

    /// <summary>
    /// Gets version of aap relative to item availability.
    /// </summary>
    [JsonIgnore]
    public Version AccessibleVersion { get; private set; }

    [JsonIgnore]
    public virtual bool RecursivelyLookingRestriction { get { return false; } }

    [JsonIgnore]
    public virtual bool TryingKeepingSelectedTab { get { return false; } }

    [JsonIgnore]
    public virtual bool LookingDescendingSelectedTab { get { return false; } }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns null for a null, JSON-null or object value, and for any T other than bool, float,
    /// double, int or uint.
    /// </summary>
    protected System.Nullable<T> ConvertToNullable<T>(AJSValue obj)
        where T : struct
    {
        if (obj == null || obj.IsNull || obj.IsObject)
        {
            return null;
        }

        Type type = typeof(T);

        // When T is bool but the value is not a JSON bool, this falls through and returns null
        // with a warning.
        if (type == typeof(bool) && obj.IsBool)
        {
            return (System.Nullable<T>)Convert.ChangeType(obj.AsBool, type);
        }

        if (type == typeof(float) ||
            type == typeof(double) ||
            type == typeof(int) ||
            type == typeof(uint)
            )
        {
            // Convert.ChangeType throws OverflowException when the number is out of range for T,
            // for example a negative number into uint; that case is logged and yields null.
            try
            {
                
                return (System.Nullable<T>)Convert.ChangeType(obj.AsNumber, type);
            }
#pragma warning disable 0168
            catch (Exception e)
#pragma warning restore 0168
            {
                DebugLogs.D.LogWarning("Common", "Can't cast from " + obj.GetType() + " to " + type);
                return null;
            }
        }

        DebugLogs.D.LogWarning("Common", "Unexpected def parameter type: " + type + ", try float/double/int or bool instead");

        return null;
    }

    /// <summary>
    /// Returns null for a null list, and an empty list for an empty one.
    /// </summary>
    protected System.Collections.Generic.List<int> ConvertToIntList(System.Collections.Generic.List<AJSValue> objList)
    {
        if (objList == null)
        {
            return null;
        }

        System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();

        foreach (AJSValue obj in objList)
        {
            result.Add(obj.AsInt);
        }

        return result;
    }

    /// <summary>
    /// A missing key yields Version.ZERO. A present but unparsable value is handed straight to
    /// Version.Parse.
    /// </summary>
    public static Version ParseAccessibleVersion(AJSValue obj)
    {
        if (obj.HasProperty(ACCEACCIBLE_VERSION_PROPERTY_NAME))
        {
            return Version.Parse(obj[ACCEACCIBLE_VERSION_PROPERTY_NAME].AsString);
        }

        return Version.ZERO;
    }

    /// <summary>
    /// Compares definitions by TypeId only; a null argument throws.
    /// </summary>
    public bool IsEqual(BaseDefinition bd)
    {
        return bd.TypeId == TypeId;
    }

    public override string ToString()
    {
        return TypeId;
    }

    #endregion Methods
}
