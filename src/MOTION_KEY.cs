/// <summary>
/// Plain data holder: a name, start and end keys, a step.
/// </summary>
public class MOTION_KEY : CppClass
{
	public const int NAME_LEN = 36;
		
    public string name;
    public float start_key;
    public float end_key;
    public float step;
	
	public MOTION_KEY ()
	{
	}
    	
}
