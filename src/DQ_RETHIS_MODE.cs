// Which world of the map is shown.
public enum DQ_RETHIS_MODE
{
	REF,
}
