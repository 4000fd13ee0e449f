// What a battle unit is: a hero, a monster (EX: of the monster team kind) or a special one.
public enum UNIT_CATEGORY
{
	UNKNOWN,
	HERO,
	MONSTER_EX,
	SPECIAL,
}
