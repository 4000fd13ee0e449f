// Language codes: the index into xglobal.LANG_TRIGRAPH and the "_N" suffix of language data files.
public enum eDQ_LANG_CODE
{
	LANG_START	= 0,	// p2j
	LANG_USA	= 1,	// eng
	LANG_FRA	= 3,	// fre
	LANG_ITA	= 4,	// ita
	LANG_SPN	= 5,	// spa
	LANG_NIPPON	= 6,	// jpn
	LANG_KAN	= 7,	// kan
	LANG_HAN	= 8,	// han
	LANG_KOR	= 9,	// kor
}
