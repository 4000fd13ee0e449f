// MP heal result of an action: the MP restored.
public class brsCMpHeal : brsCValue
{
	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_MP_HEAL;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_MP_HEAL || base.Interface(type);
	}
}
