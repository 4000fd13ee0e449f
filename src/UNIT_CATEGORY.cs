// What a battle unit is: a hero, a monster of the encounter tables, a monster of the monster team kind (EX) or a special one.
public enum UNIT_CATEGORY
{
	UNKNOWN,
	HERO,
	MONSTER,
	MONSTER_EX,
	SPECIAL,
}
