// Data of a function point, by kind; a copy shares nothing but the values.
public class CFuncData : CppClass
{
	public CFuncData ShallowCopy()
	{
		return (CFuncData)MemberwiseClone();
	}
}
