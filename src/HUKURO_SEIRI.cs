// How the party bag is tidied: by category or by name.
public enum HUKURO_SEIRI
{
	HUKURO_SEIRI_CATEGORY,
	HUKURO_SEIRI_NAME,
}
