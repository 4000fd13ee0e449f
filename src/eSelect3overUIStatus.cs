// States of the select-3-or-more window.
public enum eSelect3overUIStatus
{
	None,
	Load,
	Create,
	Select,
	Close,
}
