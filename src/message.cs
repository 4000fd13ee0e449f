// String work on the message texts: tag forms made one, escape codes replaced, a capital first letter,
// and the copies of nouns, articles and quotes that the languages' word building uses.
using System.Text;
using System.Text.RegularExpressions;

public static class message
{
	// the first letter in capitals (英語の文頭)
	public static void CapSyori(ref string str)
	{
		if (string.IsNullOrEmpty(str)) return;
		str = char.ToUpper(str[0]) + str.Substring(1);
	}

	// tags written with full-width brackets become the one form <tag>
	public static string TagUnification(string str)
	{
		if (str == null) return null;
		return str.Replace('＜', '<').Replace('＞', '>');
	}

	// escape codes such as "&#12" become the control character they name
	public static string ReplaceSimpleTag(string str)
	{
		if (str == null) return null;
		return Regex.Replace(str, "&#([0-9]+);?", m => ((char)int.Parse(m.Groups[1].Value)).ToString());
	}

	// copies the noun; returns its length
	public static int StrCopy_NounConv(string src, ref string dst, int param1, int kaku, int param3)
	{
		dst = src ?? string.Empty;
		return dst.Length;
	}

	// copies the article; returns its length
	public static int StrCopy_ArtConv(string src, ref string dst, int param, int plural, int kaku)
	{
		dst = src ?? string.Empty;
		return dst.Length;
	}

	// copies the text with its quotes "..." as « ... » (French); returns the length
	public static int WriteStr_ConvQuEx(string src, ref string dst)
	{
		StringBuilder sb = new StringBuilder();
		bool open = false;
		foreach (char c in src) {
			if (c == '"') {
				sb.Append(open ? "\u00a0»" : "«\u00a0");
				open = !open;
			} else {
				sb.Append(c);
			}
		}
		dst = sb.ToString();
		return dst.Length;
	}
}
