/*
 * Magic lab model that keeps the current spray type and a reward buffer of resource amounts,
 * filled both from full parses and from per-property events. It also blocks upgrades while
 * spraying (state 3) or after spraying has ended (state 4).
 */
using System.Collections.Generic;

public class MagicLabMapObjectModel : MapObjectModel
{
    private const string REWARD_PROPERTY_NAME = "reward";
    private const string SPRAY_TYPE_ID_PROPERTY_NAME = "spray_type_id";
    private const string RESOURCES_PROPERTY_NAME = "resources";
    private const int SPRAYING_STATE = 3;
    private const int ENDED_SPRAYING_STATE = 4;

    public MagicLabMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash) : base(definition, container, hash)
    {
        SprayResultRewardBuffer = new GameCurrency(new Dictionary<string, long>(), true);
    }

    public GameCurrency SprayResultRewardBuffer { get; private set; }
    public string SparayTypeId { get; private set; }

    public override bool IsInUpgradableState()
    {
        return base.IsInUpgradableState() && StateId != SPRAYING_STATE && StateId != ENDED_SPRAYING_STATE;
    }

    public override void Parse(AJSValue hash)
    {
        base.Parse(hash);
     
        if (hash.HasProperty(REWARD_PROPERTY_NAME))
        {
            ParseReward(hash.GetProperty(REWARD_PROPERTY_NAME));
        }

        if (hash.HasProperty(SPRAY_TYPE_ID_PROPERTY_NAME))
        {
            SparayTypeId = hash.GetProperty(SPRAY_TYPE_ID_PROPERTY_NAME).AsString;
        }
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);
        if (splitPropertyName.Length == 4)
        {
            if (splitPropertyName[3] == REWARD_PROPERTY_NAME)
            {
                ParseReward(propertyValue);
            }

            if (splitPropertyName[3] == SPRAY_TYPE_ID_PROPERTY_NAME)
            {
                SparayTypeId = propertyValue.AsString;
            }
        }
    }

    private void ParseReward(AJSValue reward)
    {
        // A null reward resets the buffer to an empty currency; a reward without "resources"
        // leaves the previous buffer unchanged.
        if (reward.IsNull)
        {
            SprayResultRewardBuffer = new GameCurrency();
        }
        else if (reward.HasProperty(RESOURCES_PROPERTY_NAME))
        {
            var resources = reward.GetProperty(RESOURCES_PROPERTY_NAME);
            var dict = new Dictionary<string, long>();
            var names = resources.GetPropertyNames();
            foreach (var name in names)
            {
                // Each resource name maps to its integer amount.
                dict[name] = resources[name].AsInt;
            }
            SprayResultRewardBuffer = new GameCurrency(dict, true);
        }
    }
}
