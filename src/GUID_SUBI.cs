// Extra state the navi map opens with (light route, dark continent).
public enum GUID_SUBI
{
	GUID_SUBI_NONE,
	GUID_SUBI_HIKARI_KOURO,
	GUID_SUBI_ANKOKU_TAIJYU,
}
