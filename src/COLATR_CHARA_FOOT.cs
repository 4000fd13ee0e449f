// Foot attribute of a collision polygon: picks the footstep sound.
public enum COLATR_CHARA_FOOT
{
	Default,
	HeavyWood,
}
