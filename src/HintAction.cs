/*
 * Delegate for hint actions that receives its parameters as a string-to-string dictionary.
 */
using System.Collections.Generic;

public delegate void HintAction(Dictionary<string, string> _params);
