// Where the alchemy pot screen returns to when it closes.
public enum AlchemyPotUIExit
{
	Field,
	FieldTopMenu,
}
