/*
 * Turns inline bracket tags in display text into accented letters, typographic quotes and symbols.
 * For example, "<'E>t<'e>" becomes "Été". Each tag gets its own full-string Replace pass in a
 * fixed order. No output character is '<', so one replacement can never form a new tag. Tags with
 * no mapping, such as "<foo>", pass through unchanged.
 */
using UnityEngine;

public static class TextReplacer
{

	public static string ReplaceGaiji( string text ){
		// Text passes through untouched when the language is LANG_NIPPON, even if it holds tags,
		// or when it has no '<' at all. The language test runs first, so for any other language a
		// null text reaches IndexOf and throws.
		if( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_NIPPON ||
			text.IndexOf("<") == -1 ) {
			return text;
		}
		
		// Diaeresis, grave, acute and circumflex vowels come first, upper case before lower. The
		// punctuation between '<' and the letter selects the accent.
		text = text.Replace( "<:A>", "Ä" );
		text = text.Replace( "<:E>", "Ë" );
		text = text.Replace( "<:I>", "Ï" );
		text = text.Replace( "<:O>", "Ö" );
		text = text.Replace( "<:U>", "Ü" );
		text = text.Replace( "<:a>", "ä" );
		text = text.Replace( "<:e>", "ë" );
		text = text.Replace( "<:i>", "ï" );
		text = text.Replace( "<:o>", "ö" );
		text = text.Replace( "<:u>", "ü" );
		text = text.Replace( "<`A>", "À" );
		text = text.Replace( "<'A>", "Á" );
		text = text.Replace( "<^A>", "Â" );
		text = text.Replace( "<`E>", "È" );
		text = text.Replace( "<'E>", "É" );
		text = text.Replace( "<^E>", "Ê" );
		text = text.Replace( "<`I>", "Ì" );
		text = text.Replace( "<'I>", "Í" );
		text = text.Replace( "<^I>", "Î" );
		text = text.Replace( "<`O>", "Ò" );
		text = text.Replace( "<'O>", "Ó" );
		text = text.Replace( "<^O>", "Ô" );
		text = text.Replace( "<`U>", "Ù" );
		text = text.Replace( "<'U>", "Ú" );
		text = text.Replace( "<^U>", "Û" );
		text = text.Replace( "<`a>", "à" );
		text = text.Replace( "<'a>", "á" );
		text = text.Replace( "<^a>", "â" );
		text = text.Replace( "<`e>", "è" );
		text = text.Replace( "<'e>", "é" );
		text = text.Replace( "<^e>", "ê" );
		text = text.Replace( "<`i>", "ì" );
		text = text.Replace( "<'i>", "í" );
		text = text.Replace( "<^i>", "î" );
		text = text.Replace( "<`o>", "ò" );
		text = text.Replace( "<'o>", "ó" );
		text = text.Replace( "<^o>", "ô" );
		text = text.Replace( "<`u>", "ù" );
		text = text.Replace( "<'u>", "ú" );
		text = text.Replace( "<^u>", "û" );
		// Ligatures, cedillas and tildes. Each tag is exact and case-sensitive, so "<OE>" and
		// "<oe>" map to different characters.
		text = text.Replace( "<OE>", "Œ" );
		text = text.Replace( "<oe>", "œ" );
		text = text.Replace( "<,C>", "Ç" );
		text = text.Replace( "<,c>", "ç" );
		text = text.Replace( "<~N>", "Ñ" );
		text = text.Replace( "<~n>", "ñ" );
		text = text.Replace( "<~O>", "Õ" );
		text = text.Replace( "<~o>", "õ" );
		text = text.Replace( "<:>", "¤" );
		text = text.Replace( "<9>", "’" );
		text = text.Replace( "<6>", "‘" );
		// "<9>" runs before "<99>" but cannot eat part of it, because "<9>" needs '>' right after
		// the 9. "<.|>" and "<.|.|>" below do not overlap for the same reason.
		text = text.Replace( "<99>", "”" );
		text = text.Replace( "<66>", "“" );
		text = text.Replace( "<!>", "!" );
		text = text.Replace( "<?>", "?" );
		text = text.Replace( "<music>", "♪" );
		// "<music>" and "<.|>" both produce the same note character, so either tag can be used.
		text = text.Replace( "<1>", "'" );
		text = text.Replace( "<plus>", "＋" );
		text = text.Replace( "<->", "-" );
		text = text.Replace( "<equal>", "＝" );
		text = text.Replace( "<degree>", "°" );
		text = text.Replace( "<l_arrow>", "←" );
		text = text.Replace( "<r_arrow>", "→" );
		text = text.Replace( "<d_arrow>", "↓" );
		text = text.Replace( "<blackstar>", "★" );
		text = text.Replace( "<tilde>", "〜" );
		text = text.Replace( "<.|>", "♪" );
		text = text.Replace( "<.|.|>", "♬" );
		text = text.Replace( "<blkcircle>", "●" );
		text = text.Replace( "<invblktriangle>", "▼" );
		text = text.Replace( "<maru_R>", "Ⓡ" );
		text = text.Replace( "<endash>", "–" );
		
		return text;
	}
}
