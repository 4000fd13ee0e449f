// MP damage result of an action: the MP taken.
public class brsCMpDamage : brsCValue
{
	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_MP_DMG;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_MP_DMG || base.Interface(type);
	}
}
