// Class ids of the mg objects, for Iam and Interface.
public enum MG_CLASS_ID
{
	COLFRAME,
	FP_PLACE,
}
