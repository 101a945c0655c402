/*
 * Holds a cooldown and the price to skip it, both read as integers from the definition hash.
 */
using Assets.Scripts.GameData.Definitions;

namespace Assets.Scripts.GameData.Definitions.GuildHelp
{
    public class HelpRequestDefinition:BaseDefinition
    {
        private const string CoolDownPropKey = "cooldown";
        private const string CoolDownSkipPricePropKey = "cooldown_skip_price";

        /// <summary>
        /// Passes null rather than the hash to the base constructor, so only Parse reads the hash,
        /// and it reads both keys unconditionally.
        /// </summary>
        public HelpRequestDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, null, generator)
        {
            Parse(hash);
        }

        private void Parse(AJSValue hash)
        {
            CoolDown = hash[CoolDownPropKey].AsInt;
            CooldownSkipPrice = hash[CoolDownSkipPricePropKey].AsInt;
        }

        public int CoolDown { get; private set; }
        public int CooldownSkipPrice { get; private set; }
    }
}
