// A gauge: its current and highest value.
public struct COMMON_GAGE_INT
{
	public int	now;
	public int	max;
}
