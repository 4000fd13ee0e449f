/// <summary>
/// Recipe table. Lookups search only the first num entries of dat.
/// </summary>
public class DQ_RECIPE_INFO_HEADER
{
	public int num;
	public DQ_RECIPE_INFO[] dat;
}
