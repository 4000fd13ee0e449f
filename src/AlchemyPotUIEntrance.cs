// Where the alchemy pot screen was opened from.
public enum AlchemyPotUIEntrance
{
	FieldTopMenu,
}
