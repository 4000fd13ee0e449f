// Table of character attributes read from a text file: one line a character file name, then one column for each TYPE, separated by tabs.
using System.Collections.Generic;

public class CharacterAttribute
{
	public enum TYPE
	{
		CHR_MAX,		// 影を付けるノード名 ('/' 区切り)
		SHADOW_SIZE,	// 影の大きさ ('/' 区切り)
	}

	private Dictionary<string, string[]> table = new Dictionary<string, string[]>();

	public void SettingTable(string path)
	{
		table.Clear();
		string text = @file.ReadAllText(path);
		if (text == null) {
			return;
		}
		foreach (string line in text.Replace("\r\n", "\n").Split('\n')) {
			if (line.Length == 0 || line[0] == '#') {
				continue;
			}
			string[] cols = line.Split('\t');
			table[cols[0]] = cols;
		}
	}

	public string GetTable(string name, TYPE type)
	{
		string[] cols;
		if (!table.TryGetValue(name, out cols) || cols.Length <= (int)type + 1) {
			return null;
		}
		return cols[(int)type + 1];
	}
}
