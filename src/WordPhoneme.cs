// Phoneme lists for choosing Korean particles: the syllables that end in a vowel, those that end
// in the final consonant ㄹ (final index 8, which takes the vowel form of some particles), and the
// monster identifier letters whose Korean names end in a vowel.
using System.Collections.Generic;

public static class WordPhoneme
{
	private const int HANGUL_BASE	= 0xAC00;	// 가
	private const int MEDIAL_NUM	= 21;		// 中声の数
	private const int FINAL_NUM		= 28;		// 終声の数（0 はなし）
	private const int INITIAL_NUM	= 19;		// 初声の数
	private const int FINAL_RIEUL	= 8;		// 終声 ㄹ

	public static readonly string[] _korea_vowel = MakeSyllables(0);
	public static readonly string[] _korea_vowel_exception8 = MakeSyllables(FINAL_RIEUL);
	public static readonly string[] _korea_vowel_monster_identifier = {
		"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "O", "P",
		"Q", "S", "T", "U", "V", "W", "X", "Y", "Z",
	};

	// 指定の終声を持つ音節すべて
	private static string[] MakeSyllables(int final)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < INITIAL_NUM * MEDIAL_NUM; i++) {
			list.Add(((char)(HANGUL_BASE + i * FINAL_NUM + final)).ToString());
		}
		return list.ToArray();
	}
}
