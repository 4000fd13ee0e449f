// Bits of the event view information kept by mloop_sub.SetEventViewInfo; ALL is every bit.
public enum EVVIEW
{
	ALL	= -1,
}
