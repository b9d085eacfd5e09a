/*
 * Parses with recursive descent over one string, sharing an index and a success flag passed by
 * ref. ParseValue looks at the first non-space character and hands off to the object, array,
 * string, number or literal parser. Each parser advances the index past what it consumed; a
 * failure sets success to false and every caller stops. jsonDecode also requires the whole text to
 * be consumed. Encoding walks the value recursively into one StringBuilder, picking the JSON form
 * by runtime type; an unsupported type makes jsonEncode return null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// A small JSON reader and writer: objects decode to Hashtable, arrays to ArrayList, numbers to
/// double, and true, false and null to their C# values. jsonDecode returns null on malformed text.
/// </summary>
public static class BELVONIAMiniJSON
{
	public static object jsonDecode(string json)
	{
		// Null text gives null, the same result as the literal null, so callers cannot tell them
		// apart.
		if (json == null)
		{
			return null;
		}

		int index = 0;
		bool success = true;
		object value = ParseValue(json, ref index, ref success);
		SkipWhitespace(json, ref index);
		// Trailing text fails the decode. For "[1] x", the array ends at index 3, whitespace moves
		// to 4, and 4 differs from the length 5, so the result is null.
		return (success && index == json.Length) ? value : null;
	}

	public static string jsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		// Partial output is discarded when any nested value cannot be written.
		return SerializeValue(json, builder) ? builder.ToString() : null;
	}

	#region Decoding
	private static void SkipWhitespace(string json, ref int index)
	{
		while (index < json.Length && char.IsWhiteSpace(json[index]))
		{
			index++;
		}
	}

	private static object ParseValue(string json, ref int index, ref bool success)
	{
		SkipWhitespace(json, ref index);
		if (index >= json.Length)
		{
			success = false;
			return null;
		}

		char c = json[index];
		if (c == '{')
		{
			return ParseObject(json, ref index, ref success);
		}
		if (c == '[')
		{
			return ParseArray(json, ref index, ref success);
		}
		if (c == '"')
		{
			return ParseString(json, ref index, ref success);
		}
		// Only '-' or a digit starts a number, so a leading '+' or '.' falls through to the
		// failure below.
		if (c == '-' || char.IsDigit(c))
		{
			return ParseNumber(json, ref index, ref success);
		}
		// Only the literal's letters are checked, so "trueX" consumes "true" and leaves X for the
		// caller to reject.
		if (string.CompareOrdinal(json, index, "true", 0, 4) == 0)
		{
			index += 4;
			return true;
		}
		if (string.CompareOrdinal(json, index, "false", 0, 5) == 0)
		{
			index += 5;
			return false;
		}
		if (string.CompareOrdinal(json, index, "null", 0, 4) == 0)
		{
			index += 4;
			return null;
		}

		success = false;
		return null;
	}

	private static Hashtable ParseObject(string json, ref int index, ref bool success)
	{
		Hashtable table = new Hashtable();
		// Steps over the opening brace that ParseValue already saw.
		index++;
		SkipWhitespace(json, ref index);
		// Handles the empty object before the loop, so "{}" succeeds while "{,}" fails at the key
		// check.
		if (index < json.Length && json[index] == '}')
		{
			index++;
			return table;
		}

		while (success)
		{
			SkipWhitespace(json, ref index);
			if (index >= json.Length || json[index] != '"')
			{
				success = false;
				break;
			}
			string key = ParseString(json, ref index, ref success);
			SkipWhitespace(json, ref index);
			if (!success || index >= json.Length || json[index] != ':')
			{
				success = false;
				break;
			}
			index++;
			object value = ParseValue(json, ref index, ref success);
			if (!success)
			{
				break;
			}
			// A duplicate key overwrites the earlier value, so the last one wins.
			table[key] = value;

			SkipWhitespace(json, ref index);
			// After a comma the loop requires another key, so a trailing comma as in {"a":1,}
			// fails.
			if (index < json.Length && json[index] == ',')
			{
				index++;
			}
			else if (index < json.Length && json[index] == '}')
			{
				index++;
				return table;
			}
			else
			{
				success = false;
			}
		}
		// Reached only when success has been set to false.
		return null;
	}

	private static ArrayList ParseArray(string json, ref int index, ref bool success)
	{
		ArrayList array = new ArrayList();
		index++;
		SkipWhitespace(json, ref index);
		if (index < json.Length && json[index] == ']')
		{
			index++;
			return array;
		}

		while (success)
		{
			object value = ParseValue(json, ref index, ref success);
			if (!success)
			{
				break;
			}
			array.Add(value);

			SkipWhitespace(json, ref index);
			// A trailing comma as in [1,] fails, because ParseValue then sees ']'.
			if (index < json.Length && json[index] == ',')
			{
				index++;
			}
			else if (index < json.Length && json[index] == ']')
			{
				index++;
				return array;
			}
			else
			{
				success = false;
			}
		}
		return null;
	}

	private static string ParseString(string json, ref int index, ref bool success)
	{
		StringBuilder builder = new StringBuilder();
		// Steps over the opening quote.
		index++;
		while (index < json.Length)
		{
			char c = json[index++];
			if (c == '"')
			{
				return builder.ToString();
			}
			// Raw characters, including control characters and line breaks, are copied unchecked.
			if (c != '\\')
			{
				builder.Append(c);
				continue;
			}
			// A backslash as the last character ends the loop and fails.
			if (index >= json.Length)
			{
				break;
			}

			c = json[index++];
			switch (c)
			{
			case 'b': builder.Append('\b'); break;
			case 'f': builder.Append('\f'); break;
			case 'n': builder.Append('\n'); break;
			case 'r': builder.Append('\r'); break;
			case 't': builder.Append('\t'); break;
			case 'u':
				int code;
				if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
				{
					success = false;
					return null;
				}
				builder.Append((char)code);
				index += 4;
				break;
			// Any other escaped character is taken literally, which covers \", \\ and \/; an
			// unknown escape such as \q yields q.
			default: builder.Append(c); break;
			}
		}

		// Text ended before the closing quote.
		success = false;
		return null;
	}

	private static object ParseNumber(string json, ref int index, ref bool success)
	{
		int start = index;
		// Collects the run of number characters without checking their order, then lets
		// double.TryParse judge it. "1-2" is taken whole and fails, while "-1.5e3" gives -1500.
		while (index < json.Length && "0123456789+-.eE".IndexOf(json[index]) >= 0)
		{
			index++;
		}

		double number;
		success = double.TryParse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		// On failure the number is 0, but callers discard it because success is false.
		return number;
	}
	#endregion

	#region Encoding
	private static bool SerializeValue(object value, StringBuilder builder)
	{
		// The order of checks matters. string must come before IEnumerable because strings are
		// enumerable, and IDictionary before IEnumerable, or tables would be written as arrays of
		// entries.
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string)
		{
			SerializeString((string)value, builder);
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is IDictionary)
		{
			IDictionary table = (IDictionary)value;
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in table)
			{
				if (!first)
				{
					builder.Append(',');
				}
				// Keys are written through ToString, so an integer key 5 becomes "5".
				SerializeString(entry.Key.ToString(), builder);
				builder.Append(':');
				if (!SerializeValue(entry.Value, builder))
				{
					return false;
				}
				first = false;
			}
			builder.Append('}');
		}
		else if (value is IEnumerable)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first)
				{
					builder.Append(',');
				}
				if (!SerializeValue(item, builder))
				{
					return false;
				}
				first = false;
			}
			builder.Append(']');
		}
		else if (value is char)
		{
			SerializeString(value.ToString(), builder);
		}
		else if (value is IConvertible)
		{
			// Every other IConvertible goes through double with the round-trip format, so int 3
			// writes 3 and 2.5 writes 2.5. Longs beyond 2^53 lose precision on the way.
			builder.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		}
		else
		{
			return false;
		}
		return true;
	}

	private static void SerializeString(string value, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in value)
		{
			switch (c)
			{
			case '"': builder.Append("\\\""); break;
			case '\\': builder.Append("\\\\"); break;
			case '\b': builder.Append("\\b"); break;
			case '\f': builder.Append("\\f"); break;
			case '\n': builder.Append("\\n"); break;
			case '\r': builder.Append("\\r"); break;
			case '\t': builder.Append("\\t"); break;
			default:
				if (c < ' ')
				{
					builder.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					builder.Append(c);
				}
				break;
			}
		}
		builder.Append('"');
	}
	#endregion
}
