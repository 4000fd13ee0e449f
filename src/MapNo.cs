// Map numbers of maps that the code names directly.
public static class MapNo
{
	public const int X05I02 = 435;
	public const int X05I27 = 460;
}
