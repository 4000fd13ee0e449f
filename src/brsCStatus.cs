// Status result of an action.
public class brsCStatus : brsCBase
{
	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_STATUS;
	}

	/// <summary>
	/// True only for brsACT_STATUS, since the base brsCBase answers false for any type.
	/// </summary>
	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_STATUS || base.Interface(type);
	}
}
