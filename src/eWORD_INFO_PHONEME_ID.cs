// Phoneme id of a word's tail, kept in WORD_INFO.bit_param1.
public enum eWORD_INFO_PHONEME_ID
{
}
