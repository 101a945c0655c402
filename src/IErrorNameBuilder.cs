/*
 * Declares one operation that turns a caption and a sequence of stack entries into a single name
 * string.
 */
using System.Collections.Generic;

internal interface IErrorNameBuilder
{
	string Build(string caption, IEnumerable<string> stack);
}
