// What is thrown: the map parts, its barrel and the character who threw it.
public class THROW_OBJARG
{
	public CMapParts	parts;
	public CTaru		taru;
	public CCharacter2	chara;
}
