// A flat JSON object of names and plain values, as the campaign server hands out the items of a
// code: Parse reads it, GetValue gives a value as text (null when the name is missing).
using System;
using System.Collections.Generic;
using System.Text;

public class FakeJSON
{
	/// <summary>
	/// Names map to raw text. A repeated name keeps its last value, and the bare value null is
	/// stored as null.
	/// </summary>
	private Dictionary<string, string> values = new Dictionary<string, string>();

	public static FakeJSON Parse(string text)
	{
		FakeJSON json = new FakeJSON();
		int pos = 0;
		Expect(text, ref pos, '{');
		SkipSpace(text, ref pos);
		// An empty object, {} or { }, gives no values.
		if (pos < text.Length && text[pos] == '}') {
			return json;
		}
		while (true) {
			SkipSpace(text, ref pos);
			string name = ReadString(text, ref pos);
			Expect(text, ref pos, ':');
			SkipSpace(text, ref pos);
			string value;
			if (pos < text.Length && text[pos] == '"') {
				value = ReadString(text, ref pos);
			} else {
				int start = pos;
				// An unquoted value such as a number, true or false runs up to a comma, brace or
				// whitespace and is kept as text, so 12 is stored as the string 12.
				while (pos < text.Length && text[pos] != ',' && text[pos] != '}' && !char.IsWhiteSpace(text[pos])) {
					pos++;
				}
				value = text.Substring(start, pos - start);
				if (value.Length == 0) {
					throw new FormatException("JSON: value expected at " + start);
				}
				if (value == "null") {
					value = null;
				}
			}
			json.values[name] = value;
			SkipSpace(text, ref pos);
			if (pos < text.Length && text[pos] == ',') {
				pos++;
				continue;
			}
			// With no comma the object has to close here; text after the brace is not read.
			Expect(text, ref pos, '}');
			return json;
		}
	}

	public string GetValue(string name)
	{
		string value;
		return values.TryGetValue(name, out value) ? value : null;
	}

	static void SkipSpace(string text, ref int pos)
	{
		while (pos < text.Length && char.IsWhiteSpace(text[pos])) {
			pos++;
		}
	}

	static void Expect(string text, ref int pos, char c)
	{
		// Whitespace before the wanted character is skipped, so callers don't have to skip it
		// themselves.
		SkipSpace(text, ref pos);
		if (pos >= text.Length || text[pos] != c) {
			throw new FormatException("JSON: '" + c + "' expected at " + pos);
		}
		pos++;
	}

	static string ReadString(string text, ref int pos)
	{
		Expect(text, ref pos, '"');
		StringBuilder sb = new StringBuilder();
		while (pos < text.Length && text[pos] != '"') {
			char c = text[pos++];
			if (c == '\\' && pos < text.Length) {
				c = text[pos++];
				switch (c) {
				case 'n': c = '\n'; break;
				case 't': c = '\t'; break;
				case 'u':
					c = (char)Convert.ToInt32(text.Substring(pos, 4), 16);
					pos += 4;
					break;
				}
			}
			sb.Append(c);
		}
		Expect(text, ref pos, '"');
		return sb.ToString();
	}
}
