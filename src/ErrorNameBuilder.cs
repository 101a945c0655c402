/*
 * Turns an error caption and its stack lines into a short error name of at most 32 characters.
 * Captions that contain "apply_batch" become "SE: apply_batch" followed by a code pulled from the
 * caption text, and their stack is ignored. Any other caption goes through a table of substring
 * replacements. The stack lines are appended only when at least one replacement matched; otherwise
 * the caption is used as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class ErrorNameBuilder : IErrorNameBuilder
{
    private const int MaxParamLengthInUrl = 32;
    private const string BatchErrorKey = "apply_batch";
    private const string BatchErrorFormat = "SE: apply_batch {0}";

    private readonly Dictionary<string, string> _abbreviations = new Dictionary<string, string>();

    public ErrorNameBuilder()
    {
        _abbreviations.Add("NullReferenceException: Object reference not set to an instance of an object", "NRE");
        _abbreviations.Add("InvalidOperationException", "IOE");
        _abbreviations.Add("NullReferenceException", "NRE");
        _abbreviations.Add("ArgumentNullException", "ANE");
        _abbreviations.Add("IndexOutOfRangeException", "IOORE");
        _abbreviations.Add("AndroidJavaException", "AJE");
        // Maps the start of a server error message to the "SE: " prefix, which keeps whatever
        // follows the quote.
        _abbreviations.Add("Server error on \"process/", "SE: ");
        _abbreviations.Add("ServerPokeTask error", "SPTE");
        _abbreviations.Add("ViewModel", "VM");
        _abbreviations.Add("java.net.SocketException: recvfrom failed: ", "SocketException");
        _abbreviations.Add("You are trying to load data from a www stream which had the following error when downloading.", "www error");

        // An entry whose value is empty deletes the matched text instead of abbreviating it.
        _abbreviations.Add("Array index is out of range.", string.Empty);
        _abbreviations.Add("command processing: command_failed", string.Empty);
        _abbreviations.Add("Assets.Scripts.GameData.ViewModels", string.Empty);
        _abbreviations.Add("Parameter name: ", string.Empty);
        _abbreviations.Add("Argument cannot be null", string.Empty);
        _abbreviations.Add("Object reference not set to an instance of an object", "INRE");
        _abbreviations.Add("A null value was found where an object instance was required.", string.Empty);
    }

    public string Build(string caption, IEnumerable<string> stack)
    {
        string name = null;
        if (caption.Contains(BatchErrorKey))
        {
            // Example: the caption "Server error apply_batch timeout" has one line, so the regex
            // takes its last word and the result is "SE: apply_batch timeout", which is 23
            // characters.
            var errorCode = GetBatchErrorCode(caption); 
            name = string.Format(BatchErrorFormat, errorCode);
        }
        else
        {
            var abbreviated = TryAbbreviate(caption);
            // Joining an empty stack gives an empty string, so an abbreviated caption still gets a
            // trailing space.
            name = abbreviated == null ? caption : abbreviated + AddStack(stack);
        }

        return Truncate(name);
    }

    private string GetBatchErrorCode(string source)
    {
        // Empty lines are dropped, so blank lines between the header and the code do not shift
        // rows[1].
        var rows = source.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        var errorCode = string.Empty;
        if (rows.Length > 1 && rows[0].Contains("command_failed"))
        {
            // Captions whose first line contains "command_failed" take their code from the second
            // line, with every ":" and "Error" removed.
            errorCode = rows[1].Replace(":", string.Empty).Replace("Error", string.Empty);
        }
        else if (rows.Length > 0)
        {
            var match = Regex.Match(rows[0].Trim(), @"\s(\w+)$");
            // match.Value includes the leading whitespace the pattern requires, and the Trim on
            // return removes it.
            errorCode = match.Success ? match.Value : string.Empty;
        }

        return errorCode.Trim();
    }

    private string TryAbbreviate(string text)
    {
        var copy = text;
        var changed = false;
        foreach (var pair in _abbreviations)
        {
            if (copy.Contains(pair.Key))
            {
                copy = copy.Replace(pair.Key, pair.Value);
                changed = true;
            }
        }

        // Returns null rather than the unchanged text so that Build can tell "no match" apart from
        // a replacement that left the text the same.
        return changed ? copy : null;
    }

    private static string AddStack(IEnumerable<string> stack)
    {
        return " " + string.Join(" ", stack.ToArray());
    }

    private static string Truncate(string name)
    {
        // Example: a 40-character name keeps only its first 32 characters.
        return name.Length <= MaxParamLengthInUrl ? name : name.Substring(0, MaxParamLengthInUrl);
    }
}
