// Change of tension on a target.
public enum TAME_CHG_STATUS
{
	NONE,
}
