
/// <summary>
/// Holds one battle round's outcome: the result and win type, defeat data in two 8-slot arrays,
/// exp, gold, two 4-slot arrays, and genki_count, from which genki_rest (count minus one) and
/// is_acted_genki (count above zero) are derived.
/// </summary>
public class CHK_BTLROUND_INFO : CppClass
{
	public BTL_ROUND_RESULT result;
	public BTL_ROUND_WIN_TYPE result_type;
	public DEFEAT_MESSAGE defeat_type;
	public int[] defeat_unit_id = new int[8];
	public int[] defeat_unit_num = new int[8];
	public int defeat_p_unit_id;
	public int defeat_p_unit_num;
	public int defeat_p_unit_num2;
	public int defeat_unit_types;
	public int exp;
	public int gold;
	public int[] unit_id = new int[4];
	public int[] item = new int[4];
	public int item_cnt;
	public int genki_count;

	public int genki_rest
	{
		get
		{
			return this.genki_count - 1;
		}
	}

	public bool is_acted_genki
	{
		get
		{
			return this.genki_count > 0;
		}
	}
}
