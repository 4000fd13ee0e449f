// Message string helpers: copies of words with their noun and article forms, and the clean-up of
// message table strings (tags, escape sequences such as "&#12").
using System.Text;
using System.Text.RegularExpressions;

public static class message
{
	// 単語を名詞としてコピーする（単語テーブルの形のまま）
	public static int StrCopy_NounConv(string src, ref string dest, int param1, int param2, int param3)
	{
		dest = src ?? string.Empty;
		return dest.Length;
	}

	// 冠詞をコピーする
	public static int StrCopy_ArtConv(string src, ref string dest, int param1, int param2, int param3)
	{
		dest = src ?? string.Empty;
		return dest.Length;
	}

	// 名前をコピーする
	public static int WriteStr_ConvQuEx(string src, ref string dest)
	{
		dest = src ?? string.Empty;
		return dest.Length;
	}

	// タグの書き方をそろえる（前後の空白を除く）
	public static string TagUnification(string str)
	{
		return Regex.Replace(str, @"<\s*([^<>]*?)\s*>", "<$1>");
	}

	// 「&#12」などのエスケープシーケンスを文字にする
	public static string ReplaceSimpleTag(string str)
	{
		return Regex.Replace(str, @"&#(\d+);?", m => ((char)int.Parse(m.Groups[1].Value)).ToString());
	}

	// the first letter in capitals (英語の文頭)
	public static void CapSyori(ref string str)
	{
		if (string.IsNullOrEmpty(str)) return;
		str = char.ToUpper(str[0]) + str.Substring(1);
	}
}
