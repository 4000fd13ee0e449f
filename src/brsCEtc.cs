// Result of an action with no other kind of outcome.
public class brsCEtc : brsCBase
{
	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_ETC;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_ETC || base.Interface(type);
	}
}
