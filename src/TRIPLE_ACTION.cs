// How many actions a monster takes in a turn: fixed, random, or alternating by round.
public enum TRIPLE_ACTION
{
	T1,
	T1_2,
	T2,
	T3,
	ROT_1_2,
	ROT_1_3,
	ROT_2_1,
	ROT_3_1,
}
