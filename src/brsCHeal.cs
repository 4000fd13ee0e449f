// HP heal result of an action: the healed amount.
public class brsCHeal : brsCValue
{
	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_HEAL;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_HEAL || base.Interface(type);
	}
}
