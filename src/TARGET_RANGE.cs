// Range an action reaches (0: unset).
public enum TARGET_RANGE
{
	NONE,
	ONE,
	GROUP,
	GROUP_OMIT_SELF,
	ALL,
	ALL_OMIT_SELF,
}
