// An extension function a compiled event script calls, by name.
public class FUNCDATA
{
	public string	name;
}
