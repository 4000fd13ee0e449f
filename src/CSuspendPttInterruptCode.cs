// State of a particle interrupt code kept in the suspend save, to restore on resume.
public class CSuspendPttInterruptCode
{
	public CSuspendPttInterruptCode Clone()
	{
		return (CSuspendPttInterruptCode)MemberwiseClone();
	}
}
