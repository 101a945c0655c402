/*
 * Extension helpers on `ErrorCode`: a success test, a choice between two codes, membership in a
 * fixed critical set, and localization keys built from the snake-cased enum name.
 */
using System;
using Guilds.Parsing;

namespace Guilds.Models.Services
{
    public static class EnumsExtensions
    {
        public static bool IsOk(this ErrorCode errorCode)
        {
            return errorCode == ErrorCode.Ok;
        }

        public static ErrorCode Or(this ErrorCode errorCode1, ErrorCode errorCode2)
        {
            // Returns the first code when it is `Ok`, otherwise the second. For example,
            // `Ok.Or(Unknown)` gives `Ok`, and `Exception.Or(Unknown)` gives `Unknown`.
            return (!errorCode1.IsOk()) ? errorCode2 : errorCode1;
        }

        public static bool IsCritical(this ErrorCode errorCode)
        {
            // Linear search over a ten-entry array built on each call. Any code not listed here is
            // not critical.
            return Array.IndexOf(new[]
            {
                ErrorCode.ItemDefinitionMissing,
                ErrorCode.InvalidResponseState, 
                ErrorCode.BadServiceParams,
                ErrorCode.Exception, 
                ErrorCode.GuildCommandExecutionNotInGuild,
                ErrorCode.ExecutorNotFound, 
                ErrorCode.ExecutorNotCorrect,
                ErrorCode.Unknown,
                ErrorCode.Critical, 
                ErrorCode.WrongCommandId
            }, errorCode) >= 0;
        }

        public static string Title(this ErrorCode errorCode)
        {
            // Builds the key as "error_" plus the name converted by `ModelParser.ToSnakeCase`,
            // plus "_title". `Text` follows the same pattern with "_text".
            return "error_" + ModelParser.ToSnakeCase(errorCode.ToString()) + "_title";
        }

        public static string Text(this ErrorCode errorCode)
        {
            return "error_" + ModelParser.ToSnakeCase(errorCode.ToString()) + "_text";
        }
    }
}
