/*
 * Extension methods that read and write the real balance, game balance and food entries of a
 * GameCurrency by fixed key names, the same keys CostDefinition parses. The getters go through the
 * indexer, so a missing key reads as 0; the setters go through Set, so they throw on a read-only
 * instance and add the key when it is missing.
 */
using GameCurrencyResources;

namespace GameCurrencyResources {
    public static class GameCurrencyTools {
        private const string REAL_BALANCE_ID = "real_balance";
        private const string GAME_BALANCE_ID = "game_balance";
        private const string FOOD_ID = "food";

        public static long GetRealBalane(this GameCurrency _source) {
            return _source[REAL_BALANCE_ID];
        }

        public static void SetRealBalance(this GameCurrency _source, long _value) {
            _source[REAL_BALANCE_ID] = _value;
        }

        public static long GetGameBalane(this GameCurrency _source) {
            return _source[GAME_BALANCE_ID];
        }

        public static void SetGameBalance(this GameCurrency _source, long _value) {
            _source[GAME_BALANCE_ID] = _value;
        }

        public static long GetFood(this GameCurrency _source) {
            return _source[FOOD_ID];
        }

        public static void SetFood(this GameCurrency _source, long _value) {
            _source[FOOD_ID] = _value;
        }
    }
}
