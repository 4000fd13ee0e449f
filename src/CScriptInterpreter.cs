/// <summary>
/// Interprets a line-based command script: SetTag installs a table of tag names and callbacks, a
/// SetScript overload loads the text, and Run scans it line by line, so both must be called before
/// Run. For each line, Run skips leading blanks and an optional block comment, then reads a tag
/// made of A–Z, digits and underscores. On an exact match it collects comma-separated arguments,
/// bare or double-quoted, into an SPI_STACK up to a semicolon, newline or slash. It then calls that
/// tag's callback with the stack. The static Analysis helpers perform all three steps for a
/// one-shot parse.
/// </summary>
public class CScriptInterpreter
{
	protected string string_buff;

	protected SPI_TAG_PARAM[] tag_table;

	protected object tag_call_param;

	public void SetTag(SPI_TAG_PARAM[] tag)
	{
		tag_table = tag;
	}

	public void SetTag(SPI_TAG_PARAM2[] tag, object call_param)
	{
		// Copies each entry into a new array; func stays null here, so Run calls func2 and passes
		// the stored call_param wrapped in spiFuncParam.
		tag_table = new SPI_TAG_PARAM[tag.Length];
		for (int i = 0; i < tag.Length; i++)
		{
			tag_table[i].tag = tag[i].tag;
			tag_table[i].func2 = tag[i].func2;
		}
		tag_call_param = call_param;
	}

	public void SetScript(BytePtr scr, int size)
	{
		string_buff = scr.GetFileString(size);
	}

	public void SetScript(byte[] scr, int size)
	{
		SetScript(new BytePtr(scr), size);
	}

	public void SetScript(string str)
	{
		string_buff = str;
	}

	public void Run()
	{
		// One stack is reused for every command; Clear only resets its count, and Push writes into
		// the 128-slot array made by Init.
		SPI_STACK stack = new SPI_STACK();
		stack.Init();
		for (int i = 0; i < string_buff.Length; i++)
		{
			char c = string_buff[i];
			// skip spaces and tabs.
			while (c == ' ' || c == '\t')
			{
				i++;
				if (i >= string_buff.Length)
				{
					return;
				}
				c = string_buff[i];
			}
			// block comment.
			if (c == '/' && string_buff[i + 1] == '*')
			{
				i = string_buff.IndexOf("*/", i + 2);
				if (i < 0)
				{
					break;
				}
				i += 2;
				if (i >= string_buff.Length)
				{
					break;
				}
				c = string_buff[i];
			}
			// A tag must start with an upper-case letter or underscore; any other line falls
			// through to the newline skip.
			if (('A' <= c && c <= 'Z') || c == '_')
			{
				int tagStart = i;
				for (; i < string_buff.Length; i++)
				{
					c = string_buff[i];
					bool isTagChar = ('A' <= c && c <= 'Z') || ('0' <= c && c <= '9') || c == '_';
					if (!isTagChar)
					{
						break;
					}
				}
				int tagLength = i - tagStart;
				for (int t = 0; t < tag_table.Length; t++)
				{
					if (tagLength != tag_table[t].tag.Length)
					{
						continue;
					}
					// The length check runs first, so this ordinal compare decides an exact match;
					// e.g. tag SET matches 'SET 1,2;' but not 'SETX 1;'.
					if (string.CompareOrdinal(string_buff, tagStart, tag_table[t].tag, 0, tagLength) != 0)
					{
						continue;
					}

					// collect the arguments.
					stack.Clear();
					// argStart begins right after the tag, so the separating blanks stay in the
					// first bare argument; e.g. 'SET 1,2;' pushes ' 1' and then '2'.
					int argStart = i;
					while (i < string_buff.Length)
					{
						c = string_buff[i];
						if (c == '"')
						{
							argStart = i + 1;
							// GetQuotationString leaves i on the closing quote, so the character
							// after it decides: a comma starts the next argument and a semicolon
							// ends the command.
							PushStack(ref stack, GetQuotationString(ref i), false);
							i++;
							if (i >= string_buff.Length)
							{
								break;
							}
							c = string_buff[i];
							if (c == ',')
							{
								i++;
								argStart = i;
							}
							else
							{
								if (c == ';')
								{
									break;
								}
								argStart = i;
							}
						}
						else if (c == ',')
						{
							PushStack(ref stack, string_buff.Substring(argStart, i - argStart), true);
							i++;
							argStart = i;
						}
						else if (c == ';')
						{
							PushStack(ref stack, string_buff.Substring(argStart, i - argStart), true);
							i++;
							break;
						}
						else if (c == '\n' || c == '/')
						{
							// A newline or slash ends the arguments without a semicolon, and bare
							// text not yet pushed is dropped.
							break;
						}
						else
						{
							i++;
						}
					}

					// Only the first matching tag runs, because of the break after the call.
					if (tag_table[t].func != null)
					{
						tag_table[t].func(stack, stack.Count);
					}
					else
					{
						tag_table[t].func2(stack, stack.Count, new spiFuncParam(tag_call_param));
					}
					break;
				}
			}
			// Everything after the command on the same line is ignored: i jumps to the next
			// newline, which the loop's i++ then steps over.
			if (i >= string_buff.Length)
			{
				break;
			}
			// go to the end of the line.
			i = string_buff.IndexOf('\n', i);
			if (i < 0)
			{
				break;
			}
		}
	}

	private void PushStack(ref SPI_STACK stack, string s, bool val)
	{
		stack.Push(s);
	}

	private string GetQuotationString(ref int p)
	{
		// p starts on the opening quote; the loop finds the next quote not preceded by a
		// backslash, and the returned text keeps escape backslashes as written.
		int start = p + 1;
		do
		{
			p++;
			p = string_buff.IndexOf('"', p);
		}
		while (string_buff[p - 1] == '\\');
		return string_buff.Substring(start, p - start);
	}

	public static void Analysis(BytePtr config, int size, SPI_TAG_PARAM[] spi_tags)
	{
		CScriptInterpreter interpreter = new CScriptInterpreter();
		interpreter.SetTag(spi_tags);
		interpreter.SetScript(config, size);
		interpreter.Run();
	}

	public static void Analysis(string text, SPI_TAG_PARAM[] spi_tags)
	{
		CScriptInterpreter interpreter = new CScriptInterpreter();
		interpreter.SetTag(spi_tags);
		interpreter.SetScript(text);
		interpreter.Run();
	}
}
