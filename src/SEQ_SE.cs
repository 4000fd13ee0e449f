// System sound effects of the sequence table.
public enum SEQ_SE
{
	SYS_CURSOR,
	SYS_ENTER,
}
