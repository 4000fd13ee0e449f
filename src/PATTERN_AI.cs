// A monster's action pattern: one of its tables, or a rotation.
public enum PATTERN_AI
{
	TABLE_0,
	TABLE_1,
	TABLE_2,
	TABLE_3,
	ROT_A,
	ROT_B,
	ROT_C,
	ROT_G,
}
