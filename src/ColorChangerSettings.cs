// Shared settings of ColorChanger: the brightness that darkens a disabled widget.
public static class ColorChangerSettings
{
	public const float DEFAULT_DARKNESS_RATE = 0.5f;
}
