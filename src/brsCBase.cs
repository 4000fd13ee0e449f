// Base of the recorded action results: it reports its result type and answers which types it implements.
public class brsCBase : CppClass
{
	public new virtual brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_NOT;
	}

	public virtual bool Interface(brsACTION_TYPE type)
	{
		return false;
	}
}
