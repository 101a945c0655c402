/*
 * Adds dragon-quest state to a dragon obstacle: two reward identifiers, a wait-for-reward flag and
 * a should-get-reward flag. Parse reads them from the initial hash, and HandleContextEvent reads
 * them from later updates. Both overrides call the base first, so bought-dragon handling still
 * runs. The state id picks the command name and, together with the wait flag, decides whether the
 * quest counts as active. Change events fire only for the two reward ids, and only on context
 * updates, never from Parse.
 */
using System;

public class DragonQuestObstacleMapObjectModel : DragonObstacleMapObjectModel
{
    private const string CONST_REWARD_ID_PROPERTY_NAME = "const_reward_id";
    private const string REWARD_ID_PROPERTY_NAME = "reward_id";

    private const string WAIT_FOR_REWARD_PROPERTY_NAME = "wait_for_reward_collect";
    private const string SHOULD_GET_REWARD_PROPERTY_NAME = "should_get_reward";

    /// <summary>
    /// Set from wait_for_reward_collect; keeps IsActive true in states 3 and 4 while a reward is
    /// still to be collected.
    /// </summary>
    private bool mIsWaitForReward;

    public DragonQuestObstacleMapObjectModel(MapObjectDefinition _definition, IServiceContainer container, AJSValue _hash) :
        base(_definition, container, _hash)
    {
    }

    public event Action<DragonQuestObstacleMapObjectModel> OnRewardTypeIdChanged;
    public event Action<DragonQuestObstacleMapObjectModel> OnConstRewardTypeIdChanged;

    public string RewardTypeId { get; private set; }

    /// <summary>
    /// Visible in every state, unlike the base rule.
    /// </summary>
    public override bool IsVisible
    {
        get
        {
            return true;
        }
    }

    public override string CommandName
    {
        get
        {
            var forResult = base.CommandName;
            // State 0 maps to the interrupt command and state 4 to the start command; any other
            // state keeps the base command.
            if (StateId == 0)
            {
                forResult = "interrupt_dragon_quest";
            }
            else if (StateId == 4)
            {
                forResult = "start_dragon_quest";
            }

            return forResult;
        }
    }

    public bool IsActive
    {
        get
        {
            // Reads as (state is neither 3 nor 4) or waiting. State 3 with a pending reward gives
            // true; state 4 without one gives false.
            return StateId != 3 && StateId != 4 || mIsWaitForReward;
        }
    }

    public string ConstRewardId { get; private set; }

    public bool ShouldGetReward { get; private set; }

    public override void Parse(AJSValue _hash)
    {
        base.Parse(_hash);
        // Each key is optional, and a missing one leaves the previous value in place.
        if (_hash.HasProperty(REWARD_ID_PROPERTY_NAME))
        {
            ParseReward(_hash.GetProperty(REWARD_ID_PROPERTY_NAME));
        }
        if (_hash.HasProperty(WAIT_FOR_REWARD_PROPERTY_NAME))
        {
            mIsWaitForReward = _hash[WAIT_FOR_REWARD_PROPERTY_NAME].AsBool;
        }
        if (_hash.HasProperty(SHOULD_GET_REWARD_PROPERTY_NAME))
        {
            ShouldGetReward = _hash[SHOULD_GET_REWARD_PROPERTY_NAME].AsBool;
        }
        if (_hash.HasProperty(CONST_REWARD_ID_PROPERTY_NAME)) {
            ParseConstReward(_hash.GetProperty(CONST_REWARD_ID_PROPERTY_NAME));
        }
    }

    void ParseReward(AJSValue _obj)
    {
        RewardTypeId = _obj.AsString;
    }
    
    void ParseConstReward(AJSValue _obj)
    {
        ConstRewardId = _obj.AsString;
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);
        if (splitPropertyName.Length == 4)
        {
            if (splitPropertyName[3] == REWARD_ID_PROPERTY_NAME)
            {
                ParseReward(propertyValue);
                if (OnRewardTypeIdChanged != null)
                {
                    OnRewardTypeIdChanged.Invoke(this);
                }
            }

            // The two flags are updated without raising any event.
            if (splitPropertyName[3] == WAIT_FOR_REWARD_PROPERTY_NAME)
            {
                mIsWaitForReward = propertyValue.AsBool;
            }

            if (splitPropertyName[3] == SHOULD_GET_REWARD_PROPERTY_NAME)
            {
                ShouldGetReward = propertyValue.AsBool;
            }
            
            if (splitPropertyName[3] == CONST_REWARD_ID_PROPERTY_NAME)
            {
                ParseConstReward(propertyValue);
                if (OnConstRewardTypeIdChanged != null)
                {
                    OnConstRewardTypeIdChanged.Invoke(this);
                }
            }
        }
    }
}
