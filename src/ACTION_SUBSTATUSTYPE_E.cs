// Kinds of sub-status; NULL is none.
public enum ACTION_SUBSTATUSTYPE_E
{
	NULL,
	SKIPTURN,
}
