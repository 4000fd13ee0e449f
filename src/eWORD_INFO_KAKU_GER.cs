// German grammatical case of a word.
public enum eWORD_INFO_KAKU_GER
{
}
