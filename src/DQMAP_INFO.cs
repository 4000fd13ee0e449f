// Navi map constants: interior kind (field 0 / interior 1 / world 2) and the two world-map views.
public class DQMAP_INFO
{
	public const int F_INTERIOR_OFF = 0;

	public enum MapType
	{
		World,
		Local,
	}
}
