// Result of checking whether a member can use a learned ability: NONE means it can.
public enum AC_EQUIP_CHECK_ITEMRESULT
{
	NONE,
}
