/// <summary>
/// Plain data holder for a type, max_type, max_vol and six integer values.
/// </summary>
public class ITEM_EFFECT_VALUE
{
	public int type;

	public int max_type;

	public int max_vol;

	public int[] value = new int[6];
}
