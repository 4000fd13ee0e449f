// State of a function point kept in the suspend save, to restore on resume.
public class CSuspendFuncPoint
{
	public CSuspendFuncPoint Clone()
	{
		return (CSuspendFuncPoint)MemberwiseClone();
	}
}
