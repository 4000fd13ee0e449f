// State of a map object kept in the suspend save, to restore on resume.
public class CSuspendMapObject
{
	public CSuspendMapObject Clone()
	{
		return (CSuspendMapObject)MemberwiseClone();
	}
}
