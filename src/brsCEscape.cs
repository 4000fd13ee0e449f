// Escape result of an action (the chara ran from the battle).
public class brsCEscape : brsCBase
{
	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_ESCAPE;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_ESCAPE || base.Interface(type);
	}
}
