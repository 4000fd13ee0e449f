// Light set on a battle chara (tension, curse).
public enum BTL_CHARA_LIGHT
{
	NONE,
	ANGRY,
	CURSE,
	SHT,
}
