// One character's experience table: the experience needed for each level (100 32-bit values).
public class PLAYER_PARAMATER_EXPDATA
{
	public int[] exp = new int[100];

	public void Load(ref BytePtr p)
	{
		for (int i = 0; i < exp.Length; i++)
		{
			exp[i] = p.GetInt32();
		}
	}
}
