// Result of the action status check of a vis command.
public enum BTL_CHECK_ACTSTS
{
	OK,
}
